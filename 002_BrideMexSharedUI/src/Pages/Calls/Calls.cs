/*
 * Sends anyone who opens the bare calls route on to calls/call as soon as the component
 * initializes. It navigates client-side, without a full reload, and adds a history entry.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;

namespace BrideMex.SharedUI.Pages.Calls;

[Route(ROUTE)]
public class Calls : ComponentBase {
    const string ROUTE = "calls";

    [Inject]
    NavigationManager? NavManager { get; set; }

    protected override void OnInitialized() {
        NavManager!.NavigateTo("calls/call", false, false);
    }
}
