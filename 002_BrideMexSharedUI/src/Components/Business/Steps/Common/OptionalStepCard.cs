/*
 * Renders an onboarding card for an optional step. It shows a title row, then a paper panel with
 * an icon avatar, the title again, a description and Back/Confirm buttons, and finally a Skip
 * link. BuildRenderTree wraps BuildContent, which nests BuildPaperContent and BuildSkipContent.
 * The ButtonColumn and TextContent helpers return reusable fragments. The three callbacks are
 * forwarded to the parent, and the card keeps no state of its own.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Business.Steps.Common;

public class OptionalStepCard : ComponentBase
{
    /// <summary>
    /// Inline SVG markup given to MudIcon as its Icon, drawn inside the avatar at large size.
    /// </summary>
    private const string SimCardIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M18 2h-8L4 8v12c0 1.1.9 2 2 2h12c1.1 0 2-.9 2-2V4c0-1.1-.9-2-2-2zm0 2v16H6V8.83L10.83 4H18zM7 17h2v2H7zm8 0h2v2h-2zm-8-6h2v4H7zm4 4h2v4h-2zm0-4h2v2h-2zm4 0h2v4h-2z\"/>";

    [Parameter]
    public EventCallback OnConfirm { get; set; }
    [Parameter]
    public EventCallback OnSkip { get; set; }
    [Parameter]
    public EventCallback OnBackButtonClicked { get; set; }
    [Parameter]
    public string CardTitle { get; set; } = string.Empty;
    [Parameter]
    public string CardDescription { get; set; } = string.Empty;
    [Parameter]
    public string CardBtnTitle { get; set; } = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "class", "onboarding-cloud-sim");
        // Passing the method group as a RenderFragment defers the building until MudItem renders
        // its child content, so the current parameter values are read at that time.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildContent);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "Class", "d-flex justify-space-between align-center mb-6 mt-8");
        // CardTitle appears twice: once in this header row and again inside the paper panel.
        builder.AddAttribute(2, "ChildContent", TextContent("typo__500--20 color-neutral--600", CardTitle));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n    ");
        builder.OpenComponent<MudPaper>(4);
        builder.AddComponentParameter(5, "Elevation", 0);
        builder.AddComponentParameter(6, "Class", "rounded-12 pa-6");
        builder.AddAttribute(7, "ChildContent", (RenderFragment)BuildPaperContent);
        builder.CloseComponent();
        builder.AddMarkupContent(8, "\n    ");
        builder.OpenComponent<MudItem>(9);
        builder.AddComponentParameter(10, "Class", "d-flex justify-center mt-6");
        builder.AddAttribute(11, "ChildContent", (RenderFragment)BuildSkipContent);
        builder.CloseComponent();
    }

    private void BuildPaperContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudAvatar>(0);
        builder.AddComponentParameter(1, "Size", Size.Large);
        builder.AddComponentParameter(2, "Class", "onboarding-cloud-sim__avatar");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(avatar =>
        {
            avatar.OpenComponent<MudIcon>(0);
            avatar.AddComponentParameter(1, "Size", Size.Large);
            avatar.AddComponentParameter(2, "Icon", SimCardIcon);
            avatar.AddComponentParameter(3, "Color", Color.Primary);
            avatar.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(4, "\n        ");
        // Adding a RenderFragment as content puts its frames inline. Sequence numbers restart at 0
        // inside each fragment, so they do not clash with this method's numbers.
        builder.AddContent(5, TextContent("typo__500--24 color-neutral--900 mt-4", CardTitle));
        builder.AddMarkupContent(6, "\n        ");
        builder.AddContent(7, TextContent("typo__400--14 color-neutral--600 mt-1", CardDescription));
        builder.AddMarkupContent(8, "\n\n        ");
        builder.OpenComponent<MudGrid>(9);
        builder.AddComponentParameter(10, "Class", "d-flex justify-space-between mt-8");
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(grid =>
        {
            // Back is outlined Tertiary and Confirm is filled Primary. Each column spans 12 at xs
            // and 6 at md, so the buttons stack on narrow screens and sit side by side from md up.
            grid.AddContent(0, ButtonColumn(Color.Tertiary, Variant.Outlined, OnBackButtonClicked,
                back => back.AddContent(0, BusinessOnboardingResource.BackButton)));
            grid.AddMarkupContent(1, "\n            ");
            // The Confirm label wraps CardBtnTitle in a MudText, while the Back label is plain
            // resource text.
            grid.AddContent(2, ButtonColumn(Color.Primary, Variant.Filled, OnConfirm, confirm =>
            {
                confirm.OpenComponent<MudText>(0);
                confirm.AddAttribute(1, "ChildContent", (RenderFragment)(text => text.AddContent(0, CardBtnTitle)));
                confirm.CloseComponent();
            }));
        }));
        builder.CloseComponent();
    }

    private void BuildSkipContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Class", "typo__700--14 color-neutral--600 onboarding-cloud-sim__skip-btn");
        // The skip control is styled text with an onclick handler, not a button. The factory
        // adapts the parameterless OnSkip to a mouse-event callback.
        builder.AddComponentParameter(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSkip));
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(skip => skip.AddContent(0, BusinessOnboardingResource.Skip)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Returns a fragment that closes over its arguments, so both grid columns share one layout.
    /// Creating the callback with this as receiver means the card re-renders after the parent's
    /// handler completes.
    /// </summary>
    private RenderFragment ButtonColumn(Color color, Variant variant, EventCallback onClick, RenderFragment content) => column =>
    {
        column.OpenComponent<MudItem>(0);
        column.AddComponentParameter(1, "xs", 12);
        column.AddComponentParameter(2, "md", 6);
        column.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudButton>(0);
            item.AddComponentParameter(1, "Class", "onboarding-btn");
            item.AddComponentParameter(2, "Color", color);
            item.AddComponentParameter(3, "Variant", variant);
            item.AddComponentParameter(4, "FullWidth", true);
            item.AddComponentParameter(5, "DropShadow", false);
            item.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            item.AddAttribute(7, "ChildContent", content);
            item.CloseComponent();
        }));
        column.CloseComponent();
    };

    /// <summary>
    /// Static because it uses only its arguments. It supplies the header title, the panel title and
    /// the description, which differ only in their CSS classes.
    /// </summary>
    private static RenderFragment TextContent(string cssClass, string content) => builder =>
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Class", cssClass);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, content)));
        builder.CloseComponent();
    };
}
