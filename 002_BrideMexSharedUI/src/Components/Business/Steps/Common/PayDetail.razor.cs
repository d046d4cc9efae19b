/*
 * Renders one payment summary row with the Key on the left and the Value on the right. Both sides
 * come from LabelText and differ only in their CSS classes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace BrideMex.SharedUI.Components.Business.Steps.Common;

public class PayDetail : ComponentBase
{
    [Parameter]
    public string Key { get; set; }
    [Parameter]
    public string Value { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex justify-space-between mt-3");
        builder.AddContent(2, LabelText("typo__400--14 color-neutral--500", Key));
        builder.AddMarkupContent(3, "\n    ");
        builder.AddContent(4, LabelText("typo__reg500--2 color-neutral--600", Value));
        builder.CloseElement();
    }

    /// <summary>
    /// Builds a MudText fragment that captures its class and text, so each call yields an
    /// independent label.
    /// </summary>
    private static RenderFragment LabelText(string cssClass, string content) => builder =>
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "class", cssClass);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, content)));
        builder.CloseComponent();
    };
}
