/*
 * Redirects the bare referral route to the overview page as soon as it initializes, without
 * rendering anything of its own.
 */
using Microsoft.AspNetCore.Components;

namespace BrideMex.SharedUI.Pages.Referral;

[Route(ROUTE)]
public class Referral : ComponentBase
{
    private const string ROUTE = "referral";

    [Inject]
    private NavigationManager NavManager { get; set; }

    protected override void OnInitialized()
    {
        NavManager.NavigateTo("referral/overview", replace: false, forceLoad: false);
    }
}
