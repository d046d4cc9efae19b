/*
 * Shows a calls page whose only content is an optional number from the route, printed as a heading
 * inside the dashboard shell beside the calls submenu.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.SharedUI.Components;
using BrideMex.SharedUI.Components.Common.SubMenu;

namespace BrideMex.SharedUI.Pages.Calls;

[Route(ROUTE)]
[Authorize(Policy = "ALL")]
public class NewCall : ComponentBase {
    /// <summary>
    /// The trailing question mark makes the number segment optional. Both calls/new-call and
    /// calls/new-call/{value} reach this page, and the segment binds to Number.
    /// </summary>
    const string ROUTE = "calls/new-call/{number?}";

    [Parameter]
    public string Number { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<DashboardWrapper>(0);
        builder.AddAttribute(1, "Body", (RenderFragment)(body => {
            body.OpenElement(2, "div");
            body.AddAttribute(3, "class", "d-flex");
            body.OpenComponent<CallsMenu>(4);
            body.CloseComponent();
            body.AddMarkupContent(5, "\n        ");
            body.OpenElement(6, "div");
            body.AddAttribute(7, "class", "dash-content");
            body.OpenElement(8, "div");
            body.AddAttribute(9, "class", "app__content--inner my-8 call-history");
            body.OpenElement(10, "span");
            body.OpenElement(11, "h1");
            // AddContent writes the value as text, so any markup in the route segment is shown
            // literally instead of parsed.
            body.AddContent(12, Number);
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
        }));
        builder.CloseComponent();
    }
}
