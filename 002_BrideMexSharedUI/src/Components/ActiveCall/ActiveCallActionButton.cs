/*
 * Renders one call-control button: a container div holding either a spinner or a clickable icon
 * button, followed by an optional caption. The container's CSS class comes from TypeClass, so the
 * same markup is styled by Disable and Type. Clicks travel from the icon button through
 * HandleButtonClick to the parent's OnButtonClick.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

using BrideMex.SharedUI.Enums;

namespace BrideMex.SharedUI.Components.ActiveCall;
public class ActiveCallActionButton : ComponentBase
{
    [Parameter]
    public ActiveCallActionButtonType Type { get; set; } = ActiveCallActionButtonType.Default;
    [Parameter]
    public string Icon { get; set; } = string.Empty;
    [Parameter]
    public string? Text { get; set; }
    [Parameter]
    public EventCallback OnButtonClick { get; set; }
    [Parameter]
    public bool Loading { get; set; }
    [Parameter]
    public bool Disable { get; set; }

    private string TypeClass()
    {
        // Disable overrides Type, so a disabled Red button is styled only as "disable". An enum
        // value with no case yields an empty string, which leaves just the base container class.
        if (Disable) { return "disable"; }
        return Type switch
        {
            ActiveCallActionButtonType.Default => "default",
            ActiveCallActionButtonType.Red => "red-type",
            ActiveCallActionButtonType.Active => "active",
            _ => string.Empty
        };
    }

    /// <summary>
    /// Adapts the parameterless OnButtonClick to the mouse-event callback that MudIconButton
    /// expects; the mouse arguments are dropped.
    /// </summary>
    void HandleButtonClick() => OnButtonClick.InvokeAsync();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "active-call__action__container " + TypeClass());
        builder.OpenElement(2, "button");
        // While Loading, the spinner replaces the icon button entirely, so no click handler is
        // rendered and clicks cannot reach OnButtonClick.
        if (Loading)
        {
            builder.OpenComponent<MudProgressCircular>(3);
            builder.AddComponentParameter(4, "Size", Size.Medium);
            builder.AddComponentParameter(5, "Indeterminate", true);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudIconButton>(6);
            builder.AddComponentParameter(7, "Class", "active-call__action__btn");
            builder.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleButtonClick));
            builder.AddComponentParameter(9, "Icon", Icon);
            builder.AddComponentParameter(10, "Disabled", Disable);
            builder.CloseComponent();
        }
        // Closes the button; the caption below is a sibling inside the container div, not part of
        // the button.
        builder.CloseElement();

        // A null Text omits the caption, but an empty string still renders an empty MudText.
        if (Text != null)
        {
            builder.OpenComponent<MudText>(11);
            builder.AddComponentParameter(12, "Class", "active-call__action__text color-neutral--800 typo__400--16 pt-3");
            builder.AddComponentParameter(13, "Align", Align.Center);
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(text => text.AddContent(0, Text)));
            builder.CloseComponent();
        }
        builder.CloseElement();
    }
}
