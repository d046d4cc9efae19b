using Microsoft.AspNetCore.Components;
using BrideMex.Account.Application.Common.Constants;

namespace BrideMex.SharedUI.Pages.Financial;

/// <summary>
/// Redirect-only route: the bare financial path goes on to buy credit, the first page of its menu.
/// </summary>
[Route(Routes.FINANCIAL)]
public class Financial : ComponentBase
{
    [Inject]
    private NavigationManager NavManager { get; set; }

    protected override void OnInitialized() => NavManager.NavigateTo(Routes.BUY_CREDIT, replace: false, forceLoad: false);
}
