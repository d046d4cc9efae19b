/*
 * Renders a snackbar toast as a MudPaper, building the render tree by hand, with an optional icon,
 * a title, an optional description and close or action buttons. Whether Description is blank picks
 * one of two layouts: "filled" (title only, small icon close button) or "outline" (title plus
 * description, text close button). The same flag drives the CSS classes from GetClass, the title
 * size and which close control appears. Closing removes the toast from the injected ISnackbar by
 * Key, and the action button runs Action first and then closes.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Domain.Enums;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Common.Alert;

public class Toast : ComponentBase
{
    /// <summary>
    /// Inline SVG markup passed as the Icon of the MudIconButton, which is rendered only in the
    /// filled layout.
    /// </summary>
    private const string CloseIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M12 13.0538L6.9269 18.1269C6.78845 18.2654 6.61442 18.3362 6.4048 18.3394C6.1952 18.3426 6.01797 18.2718 5.8731 18.1269C5.72822 17.982 5.65578 17.8064 5.65578 17.6C5.65578 17.3936 5.72822 17.218 5.8731 17.0731L10.9462 12L5.8731 6.92689C5.73464 6.78844 5.6638 6.6144 5.6606 6.40479C5.65739 6.19519 5.72822 6.01795 5.8731 5.87309C6.01797 5.7282 6.1936 5.65576 6.4 5.65576C6.6064 5.65576 6.78203 5.7282 6.9269 5.87309L12 10.9462L17.0731 5.87309C17.2116 5.73462 17.3856 5.66379 17.5952 5.66059C17.8048 5.65737 17.982 5.7282 18.1269 5.87309C18.2718 6.01795 18.3442 6.19359 18.3442 6.39999C18.3442 6.60639 18.2718 6.78202 18.1269 6.92689L13.0538 12L18.1269 17.0731C18.2654 17.2115 18.3362 17.3856 18.3394 17.5952C18.3426 17.8048 18.2718 17.982 18.1269 18.1269C17.982 18.2718 17.8064 18.3442 17.6 18.3442C17.3936 18.3442 17.218 18.2718 17.0731 18.1269L12 13.0538Z\" />\n    </svg>";

    public Toast()
    {
    }
    [Parameter]
    public AlertType Severity { get; set; } = AlertType.Information;

    [Parameter]
    public string Icon { get; set; } = string.Empty;

    [Parameter]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    public string Description { get; set; } = string.Empty;

    [Parameter]
    public string Class { get; set; } = string.Empty;

    [Parameter]
    public bool HasClose { get; set; } = true;

    [Parameter]
    public string CloseLabel { get; set; } = string.Empty;

    [Parameter]
    public string ActionLabel { get; set; } = string.Empty;

    [Parameter]
    public Action Action { get; set; } = null!;

    /// <summary>
    /// Passed to RemoveByKey by both the close and action buttons. It defaults to null, so a toast
    /// shown without a Key passes null there.
    /// </summary>
    [Parameter]
    public string Key { get; set; } = null!;

    [Inject]
    private ISnackbar SnackbarService { get; set; } = null!;

    /// <summary>
    /// True for a null, empty or whitespace Description, so a description of only spaces still
    /// gives the filled layout.
    /// </summary>
    private bool IsFilled => string.IsNullOrWhiteSpace(Description);

    private string GetClass()
    {
        // For example, Class "my", Severity Success and a blank Description give "my toast
        // toast-filled toast-filled-success". A severity outside the switch leaves only the base
        // classes, ending in a space.
        var cssClass = $"{Class} toast {(IsFilled ? "toast-filled " : "toast-outline ")}";
        cssClass += Severity switch
        {
            AlertType.Disabled => IsFilled ? "toast-filled-normal" : "toast-outline-normal",
            AlertType.Information => IsFilled ? "toast-filled-info" : "toast-outline-info",
            AlertType.Success => IsFilled ? "toast-filled-success" : "toast-outline-success",
            AlertType.Warning => IsFilled ? "toast-filled-warning" : "toast-outline-warning",
            AlertType.Error => IsFilled ? "toast-filled-error" : "toast-outline-error",
            _ => string.Empty,
        };
        return cssClass;
    }

    private void OnCloseClicked()
    {
        SnackbarService.RemoveByKey(Key);
    }

    private void OnActionClicked()
    {
        // Action runs before the removal, so if it throws, OnCloseClicked is not reached and the
        // toast stays open.
        Action?.Invoke();
        OnCloseClicked();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Elevation", 0);
        builder.AddAttribute(2, "Class", GetClass());
        // Sequence numbers are fixed constants, unique within this tree and unchanged by the
        // conditional branches, so Blazor's diff can match elements between renders.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "d-flex align-center");
            if (!string.IsNullOrWhiteSpace(Icon))
            {
                content.OpenComponent<MudIcon>(6);
                content.AddAttribute(7, "Class", "toast__icon mr-3");
                content.AddAttribute(8, "Icon", Icon);
                content.CloseComponent();
            }
            content.OpenElement(9, "div");
            content.OpenComponent<MudText>(10);
            // The filled layout has no description, so its title gets the larger 16 size.
            content.AddAttribute(11, "Class", "toast__title " + (IsFilled ? "typo__500--16" : "typo__500--14"));
            content.AddAttribute(12, "ChildContent", (RenderFragment)(title => title.AddContent(13, Title)));
            content.CloseComponent();
            if (!IsFilled)
            {
                content.OpenComponent<MudText>(14);
                content.AddAttribute(15, "Class", "toast__description typo__400--12 mt-1");
                content.AddAttribute(16, "ChildContent", (RenderFragment)(description => description.AddContent(17, Description)));
                content.CloseComponent();
            }
            // These two closes end the title/description column and then the icon row, so the
            // button row below is a sibling within the paper.
            content.CloseElement();
            content.CloseElement();
            content.AddMarkupContent(18, "\n    ");
            content.OpenElement(19, "div");
            content.AddAttribute(20, "class", "d-flex gap-2");
            // The text close button exists only in the outline layout. Its label falls back to
            // SmsResource.Close when CloseLabel is blank.
            if (!IsFilled && HasClose)
            {
                content.OpenComponent<MudButton>(21);
                content.AddAttribute(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCloseClicked));
                // The white-button style is added only when no action button sits beside it.
                content.AddAttribute(23, "Class", "toast__close-btn " + (Action == null ? "toast__white-btn" : string.Empty));
                content.AddAttribute(24, "ChildContent", (RenderFragment)(label =>
                    label.AddContent(25, string.IsNullOrWhiteSpace(CloseLabel) ? SmsResource.Close : CloseLabel)));
                content.CloseComponent();
            }
            // The action button appears in either layout whenever Action is set. It loses its
            // padding in the filled layout.
            if (Action != null)
            {
                content.OpenComponent<MudButton>(26);
                content.AddAttribute(27, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnActionClicked));
                content.AddAttribute(28, "Class", "toast__action-btn toast__white-btn " + (IsFilled ? "pa-0" : string.Empty));
                content.AddAttribute(29, "ChildContent", (RenderFragment)(label => label.AddContent(30, ActionLabel)));
                content.CloseComponent();
            }
            // The filled layout closes through an icon button instead, so at most one close
            // control is ever rendered, and none when HasClose is false.
            if (IsFilled && HasClose)
            {
                content.OpenComponent<MudIconButton>(31);
                content.AddAttribute(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCloseClicked));
                content.AddAttribute(33, "Icon", CloseIcon);
                content.AddAttribute(34, "Size", Size.Small);
                content.AddAttribute(35, "Class", "toast__close-icon pa-0 color-base--white");
                content.CloseComponent();
            }
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
