/*
 * Renders a SIM card type selection component inside the dashboard shell, with no parameters and
 * no data of its own.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.SharedUI.Components;

namespace BrideMex.SharedUI.Pages.Calls;

[Route(ROUTE)]
[Authorize]
public class SimCardTypes : ComponentBase {
    /// <summary>
    /// Protected so derived classes can reuse it; it has to be a constant to serve as the Route
    /// attribute's argument.
    /// </summary>
    protected const string ROUTE = "/sim-card-types";

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<DashboardWrapper>(0);
        builder.AddAttribute(1, "Body", (RenderFragment)(body => {
            body.OpenElement(2, "div");
            body.AddAttribute(3, "class", "d-flex");
            body.OpenElement(4, "div");
            body.AddAttribute(5, "class", "app__content--inner sim-card-types");
            body.OpenComponent<SelectSimType>(6);
            body.CloseComponent();
            body.CloseElement();
            body.CloseElement();
        }));
        builder.CloseComponent();
    }
}
