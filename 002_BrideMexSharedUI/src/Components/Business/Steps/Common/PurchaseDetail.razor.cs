/*
 * Renders one purchase line: an icon avatar, the purchase type, and a price line of the form
 * "quantity item = amount". All of the values are strings and colors supplied by the parent;
 * nothing is calculated here. BuildRenderTree lays out the avatar and text column, and
 * BuildPriceLine fills the second MudText.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace BrideMex.SharedUI.Components.Business.Steps.Common;

public class PurchaseDetail : ComponentBase
{
    [Parameter]
    public string Class { get; set; }
    [Parameter]
    public string Icon { get; set; }
    [Parameter]
    public Color Color { get; set; }
    [Parameter]
    public string PurchaseType { get; set; }
    [Parameter]
    public string Quantity { get; set; }
    [Parameter]
    public string Item { get; set; }
    [Parameter]
    public string Amount { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // The caller's Class is prepended to the fixed layout classes; string concatenation treats
        // a null Class as empty, which leaves only the fixed classes.
        builder.AddAttribute(1, "class", Class + " d-flex align-center justify-space-between");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex align-center");

        // The avatar reuses the onboarding-cloud-sim avatar styling, with the icon tinted by the
        // Color parameter at small size.
        builder.OpenComponent<MudAvatar>(4);
        builder.AddComponentParameter(5, "Class", "onboarding-cloud-sim__avatar");
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(avatar =>
        {
            avatar.OpenComponent<MudIcon>(0);
            avatar.AddComponentParameter(1, "Icon", Icon);
            avatar.AddComponentParameter(2, "Color", Color);
            avatar.AddComponentParameter(3, "Size", Size.Small);
            avatar.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(7, "\n        ");

        builder.OpenElement(8, "div");
        builder.OpenComponent<MudText>(9);
        builder.AddComponentParameter(10, "Class", "typo__500--14 color-neutral--600 ml-2");
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(text => text.AddContent(0, PurchaseType)));
        builder.CloseComponent();
        builder.AddMarkupContent(12, "\n            ");
        builder.OpenComponent<MudText>(13);
        builder.AddComponentParameter(14, "Class", "d-flex align-center ml-2 mt-2");
        // The price line is built by a method group, so its two spans render as child content of
        // this MudText.
        builder.AddAttribute(15, "ChildContent", (RenderFragment)BuildPriceLine);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Writes two spans, a muted "quantity item =" and a darker amount. For example, Quantity "2",
    /// Item "SIM" and Amount "$100" render as "2 SIM =" followed by "$100".
    /// </summary>
    private void BuildPriceLine(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "span");
        builder.AddAttribute(1, "class", "typo__400--14 color-neutral--400");
        builder.AddContent(2, Quantity);
        builder.AddContent(3, " ");
        builder.AddContent(4, Item);
        builder.AddContent(5, " =");
        builder.CloseElement();
        builder.AddMarkupContent(6, "\n                ");
        builder.OpenElement(7, "span");
        builder.AddAttribute(8, "class", "typo__500--14 color-neutral--800");
        builder.AddContent(9, Amount);
        builder.CloseElement();
    }
}
