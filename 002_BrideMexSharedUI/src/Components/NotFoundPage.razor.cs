/*
 * Gives a not-found page a way to send the user to the dashboard route.
 */
using Microsoft.AspNetCore.Components;

namespace BrideMex.SharedUI.Components;

public partial class NotFoundPage
{
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;

    private void ReturnHome()
    {
        NavigationManager.NavigateTo("dashboard");
    }
}
