/*
 * Shows an error, warning, info or success alert built from an Error value, or nothing while Show
 * is false. OnParametersSet turns the Error into the message, description, code, icon markup and
 * CSS class held in private fields. BuildRenderTree reads those fields to draw a MudAlert with an
 * icon, a grid of text rows and an optional retry button. Closing the alert only clears Show
 * inside this component, and retry clicks go back to the parent through OnRetry.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Enums;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Common.Alert;

public class AlertMessage : ComponentBase
{
    /// <summary>
    /// Extra CSS classes placed before the alert type class, so "mb-4" with a warning becomes "mb-4
    /// warning".
    /// </summary>
    [Parameter]
    public string Class { get; set; } = string.Empty;
    
    /// <summary>
    /// When null, the alert falls back to generic resource text and the error icon and class.
    /// </summary>
    [Parameter]
    public Error Error { get; set; }
    
    [Parameter]
    public bool Show { get; set; }
    
    [Parameter]
    public EventCallback OnRetry { get; set; }
    
    [Parameter]
    public bool ShowRetryButton { get; set; }

    private string ErrorMessage { get; set; } = string.Empty;
    private string ErrorDescription { get; set; } = string.Empty;
    /// <summary>
    /// Stays null unless the Error carries a formatted code; a code of "0" is treated as no code
    /// when drawn.
    /// </summary>
    private string ErrorCode { get; set; }
    private string _icon = string.Empty;
    private string _classType = string.Empty;

    protected override void OnParametersSet()
    {
        // Cleared first so that a code from an earlier Error does not stay on screen when the
        // parent passes a new Error, or null.
        ErrorCode = null;
        if (Error == null)
        {
            ErrorMessage = UnknownErrorResource.SomethingIsWrong;
            ErrorDescription = UnknownErrorResource.WeWereUnableToConnect;
            _icon = """<path d="M0 0h24v24H0z" fill="none"/><path d="M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-2h2v2zm0-4h-2V7h2v6z"/>""";
            _classType = Class + " error";
            return;
        }
        
        // A null or empty Message falls back to the generic resource text. An empty description is
        // stored as empty, and its row is then skipped.
        ErrorMessage = !string.IsNullOrEmpty(Error.Message) ? Error.Message : UnknownErrorResource.SomethingIsWrong;
        ErrorDescription = !string.IsNullOrEmpty(Error.Description) ? Error.Description : string.Empty;
        
        if (Error?.FormattedCode is not null)
        {
            ErrorCode = Error.FormattedCode;
        }

        // Any FormattedType other than Warning, Information or Success falls to default, which
        // uses the same icon and class as the null-Error branch.
        switch (Error?.FormattedType)
        {
            case AlertType.Warning:
                _icon = """<path d="M0 0h24v24H0z" fill="none"/><path d="M1 21h22L12 2 1 21zm12-3h-2v-2h2v2zm0-4h-2v-4h2v4z"/>""";
                _classType = Class + " warning";
                break;
            case AlertType.Information:
                _icon = """<path d="M0 0h24v24H0z" fill="none"/><path d="M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-6h2v6zm0-8h-2V7h2v2z"/>""";
                _classType = Class + " info";
                break;
            case AlertType.Success:
                _icon = """<path d="M0 0h24v24H0z" fill="none"/><path d="M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm-2 15-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z"/>""";
                _classType = Class + " success";
                break;
            default:
                _icon = """<path d="M0 0h24v24H0z" fill="none"/><path d="M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm1 15h-2v-2h2v2zm0-4h-2V7h2v6z"/>""";
                _classType = Class + " error";
                break;
        }
    }

    private void CloseAlert()
    {
        // Changes only this component's copy of the parameter; a later parameter set from the
        // parent assigns Show again.
        Show = false;
    }
    
    private void OnRetryClick()
    {
        // Hands the click to the parent's OnRetry callback; with no handler bound, the call does
        // nothing.
        OnRetry.InvokeAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing is rendered while hidden, so the MudAlert and its close handler exist only when
        // Show is true.
        if (!Show)
        {
            return;
        }

        builder.OpenComponent<MudAlert>(0);
        // Final class string: with an empty Class and a warning it is " warning rounded-12 my-2
        // flex-grow-1 w-100".
        builder.AddComponentParameter(1, "Class", _classType + " rounded-12 my-2 flex-grow-1 w-100");
        // MudAlert's own icon is switched off because the child content draws _icon itself.
        builder.AddComponentParameter(2, "NoIcon", true);
        builder.AddComponentParameter(3, "Dense", true);
        builder.AddComponentParameter(4, "CloseIconClicked", EventCallback.Factory.Create<MudAlert>(this, CloseAlert));
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(alertContent =>
        {
            alertContent.OpenElement(6, "div");
            alertContent.AddAttribute(7, "class", "d-flex w-100");
            alertContent.OpenComponent<MudIcon>(8);
            alertContent.AddComponentParameter(9, "Icon", _icon);
            alertContent.AddComponentParameter(10, "Size", Size.Medium);
            alertContent.CloseComponent();
            alertContent.AddMarkupContent(11, "\n            \n            ");
            alertContent.OpenComponent<MudGrid>(12);
            alertContent.AddComponentParameter(13, "Spacing", 0);
            alertContent.AddComponentParameter(14, "Class", "ml-2 flex-grow-1");
            // The grid rows come from BuildGridContent, whose sequence numbers start at 16 and so
            // follow the ones used in this method.
            alertContent.AddAttribute(15, "ChildContent", (RenderFragment)BuildGridContent);
            alertContent.CloseComponent();
            alertContent.CloseElement();
        }));
        builder.CloseComponent();
    }

    private void BuildGridContent(RenderTreeBuilder grid)
    {
        if (!string.IsNullOrEmpty(ErrorMessage))
        {
            AddTextItem(grid, 16, "typo__500--14 color-neutral--800 alert-message__error-message", ErrorMessage);
        }

        if (!string.IsNullOrEmpty(ErrorDescription))
        {
            AddTextItem(grid, 23, "typo__400--12 color-neutral--800", ErrorDescription);
        }

        // A code of "0" is hidden in the same way as an empty code.
        if (!string.IsNullOrEmpty(ErrorCode) && ErrorCode != "0")
        {
            // Each text row uses seven sequence numbers, from start to start+6, so the starts 16,
            // 23 and 30 never overlap and the button can begin at 37.
            AddTextItem(grid, 30, "typo__400--12 color-neutral--800 mt-1", CallbackResource.ErrorCode + ": " + ErrorCode);
        }

        if (ShowRetryButton)
        {
            grid.OpenComponent<MudButton>(37);
            grid.AddComponentParameter(38, "Class", "mt-2 align-self-center rounded-8 alert-message__try-again-btn toast__action-btn toast__white-btn");
            grid.AddComponentParameter(39, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnRetryClick));
            grid.AddComponentParameter(40, "DropShadow", false);
            grid.AddComponentParameter(41, "Size", Size.Small);
            grid.AddAttribute(42, "ChildContent", (RenderFragment)(buttonContent =>
            {
                buttonContent.AddContent(43, UnknownErrorResource.TryAgain);
            }));
            grid.CloseComponent();
        }
    }

    /// <summary>
    /// Adds one full-width grid row (xs 12) that holds a MudText. The sequence argument is the
    /// first of the seven frame numbers the row uses.
    /// </summary>
    private static void AddTextItem(RenderTreeBuilder grid, int sequence, string textClass, string text)
    {
        grid.OpenComponent<MudItem>(sequence);
        grid.AddComponentParameter(sequence + 1, "xs", 12);
        grid.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudText>(sequence + 3);
            item.AddComponentParameter(sequence + 4, "Class", textClass);
            item.AddAttribute(sequence + 5, "ChildContent", (RenderFragment)(textContent =>
            {
                textContent.AddContent(sequence + 6, text);
            }));
            item.CloseComponent();
        }));
        grid.CloseComponent();
    }
}
