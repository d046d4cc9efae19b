/*
 * Root route that requires authorization and, on initialization, immediately navigates to
 * "qr-code-login", so it renders no content of its own.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace BrideMex.SharedUI.Pages;

[Route("/")]
[Authorize]
public class Home : ComponentBase
{
    [Inject] private NavigationManager NavManager { get; set; }

    protected override void OnInitialized()
    {
        RedirectToLoginPage();
    }

    private void RedirectToLoginPage()
    {
        NavManager.NavigateTo("qr-code-login");
    }
}
