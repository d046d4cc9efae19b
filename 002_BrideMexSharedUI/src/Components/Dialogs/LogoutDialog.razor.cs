/*
 * Asks the user to confirm signing out, using an icon, a title, a question and Close/Logout
 * buttons built in BuildRenderTree. Close cancels the MudDialog. Logout calls OnOkClick, which
 * navigates to the relative "logout" route. If that navigation throws, the exception is logged and
 * _unknownError switches the dialog content to an UnknownError view. That view's retry callback
 * clears the flag, which brings the confirmation content back. _isLoaded feeds LoadingWrapper's
 * IsLoaded and is set to true in OnInitialized, before the first render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Dialogs;

public class LogoutDialog : ComponentBase
{
    /// <summary>
    /// Icon markup for the header, inserted unencoded through MarkupString in BuildRenderTree.
    /// </summary>
    private const string LogoutIcon =
        "<svg width=\"89\" height=\"88\" viewBox=\"0 0 89 88\" fill=\"none\" xmlns=\"http://www.w3.org/2000/svg\">\n        <circle cx=\"44.5\" cy=\"44\" r=\"44\" fill=\"#FDF6F7\"/>\n        <path d=\"M49.3308 49.3025C49.1376 49.082 49.0411 48.8376 49.0411 48.5692C49.0411 48.3008 49.1376 48.0701 49.3308 47.8769L51.8744 45.3333H41.6538C41.3701 45.3333 41.1325 45.2376 40.941 45.0462C40.7496 44.8547 40.6539 44.6171 40.6539 44.3334C40.6539 44.0496 40.7496 43.812 40.941 43.6206C41.1325 43.4291 41.3701 43.3334 41.6538 43.3334H51.8744L49.318 40.777C49.1197 40.5787 49.0205 40.3453 49.0205 40.077C49.0205 39.8086 49.1239 39.571 49.3308 39.3642C49.5239 39.1573 49.7547 39.0539 50.0231 39.0539C50.2914 39.0539 50.5222 39.1505 50.7154 39.3437L54.8615 43.4898C54.9863 43.6146 55.0743 43.7462 55.1256 43.8846C55.1769 44.0231 55.2025 44.1727 55.2025 44.3334C55.2025 44.494 55.1769 44.6436 55.1256 44.7821C55.0743 44.9205 54.9863 45.0521 54.8615 45.1769L50.7026 49.3359C50.4906 49.5478 50.2573 49.6435 50.0026 49.623C49.7479 49.6025 49.5239 49.4957 49.3308 49.3025ZM35.7052 56C35.0317 56 34.4616 55.7667 33.9949 55.3C33.5283 54.8333 33.2949 54.2632 33.2949 53.5898V35.077C33.2949 34.4034 33.5283 33.8334 33.9949 33.3667C34.4616 32.9 35.0317 32.6667 35.7052 32.6667H43.6539C43.9376 32.6667 44.1752 32.7624 44.3667 32.9539C44.5581 33.1453 44.6539 33.3829 44.6539 33.6667C44.6539 33.9504 44.5581 34.188 44.3667 34.3795C44.1752 34.5709 43.9376 34.6667 43.6539 34.6667H35.7052C35.6026 34.6667 35.5086 34.7094 35.4231 34.7949C35.3376 34.8803 35.2949 34.9744 35.2949 35.077V53.5898C35.2949 53.6923 35.3376 53.7864 35.4231 53.8718C35.5086 53.9573 35.6026 54 35.7052 54H43.6539C43.9376 54 44.1752 54.0958 44.3667 54.2872C44.5581 54.4787 44.6539 54.7163 44.6539 55C44.6539 55.2838 44.5581 55.5214 44.3667 55.7128C44.1752 55.9043 43.9376 56 43.6539 56H35.7052Z\" fill=\"#DA1E28\"/>\n        </svg>";

    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private ILogger<LogoutDialog> Logger { get; set; } = null!;

    [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = null!;

    /// <summary>
    /// When true, the ContentWrapper fragment renders only the UnknownError block and returns
    /// early. It is set by a failed navigation and cleared by OnRetry.
    /// </summary>
    private bool _unknownError;
    /// <summary>
    /// Passed to LoadingWrapper as IsLoaded. It defaults to false and is set to true in
    /// OnInitialized, so the first render already shows the content.
    /// </summary>
    private bool _isLoaded;

    protected override void OnInitialized()
    {
        _isLoaded = true;
    }


    private void OnOkClick()
    {
        // Marks the dialog as loading for the navigation attempt. It is reset at the end of the
        // method whether the navigation succeeds or fails, because the catch does not rethrow.
        _isLoaded = false;

        try
        {
            // The relative URI is resolved against the app's base URI. forceLoad false keeps
            // client-side routing, and replace false adds a new history entry instead of replacing
            // the current one.
            NavigationManager.NavigateTo("logout", false, false);
        }
        catch (Exception ex)
        {
            // The dialog stays open, and its next render shows the UnknownError view instead of
            // the buttons.
            _unknownError = true;
            Logger.LogError(ex, "Error in logout");
        }

        _isLoaded = true;
    }

    private void OnCancelClick()
    {
        // Closes the dialog with a cancelled result. No navigation happens on this path.
        MudDialog.Cancel();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so the renderer's diff can match frames across
        // renders. They must stay unique and increasing within this method.
        builder.OpenComponent<MudBlazor.MudDialog>(0);
        builder.AddComponentParameter(1, "Class", "rounded-12");
        builder.AddAttribute(2, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<LoadingWrapper>(3);
            content.AddComponentParameter(4, "IsLoaded", _isLoaded);
            content.AddAttribute(5, "ContentWrapper", (RenderFragment)(wrapper =>
            {
                // The early return skips the whole confirmation paper, so the error view and the
                // buttons never render together. The two branches use separate sequence ranges (6
                // to 9, then 10 onward) so the diff can swap between them.
                if (_unknownError)
                {
                    wrapper.OpenElement(6, "div");
                    wrapper.AddAttribute(7, "class", "pt-10");
                    wrapper.OpenComponent<UnknownError>(8);
                    // The lambda only clears the flag. Because the callback is created with this
                    // as the receiver, the dialog re-renders afterwards and the confirmation
                    // content comes back.
                    wrapper.AddComponentParameter(9, "OnRetry", EventCallback.Factory.Create(this, () => { _unknownError = false; }));
                    wrapper.CloseComponent();
                    wrapper.CloseElement();
                    return;
                }

                wrapper.OpenComponent<MudPaper>(10);
                wrapper.AddComponentParameter(11, "Elevation", 0);
                wrapper.AddComponentParameter(12, "class", "py-6");
                wrapper.AddAttribute(13, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenElement(14, "div");
                    paper.AddAttribute(15, "class", "d-flex justify-center");
                    // The icon constant goes in as raw HTML, without encoding.
                    paper.AddContent(16, (MarkupString)LogoutIcon);
                    paper.CloseElement();
                    paper.AddMarkupContent(17, "\n                        ");

                    paper.OpenComponent<MudText>(18);
                    paper.AddComponentParameter(19, "Class", "my-2 logout-dialog__title");
                    paper.AddAttribute(20, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(21, UserProfileResource.Logout)));
                    paper.CloseComponent();
                    paper.AddMarkupContent(22, "\n\n                        ");

                    paper.OpenComponent<MudText>(23);
                    paper.AddComponentParameter(24, "Class", "typo__400--14 color-neutral--900 logout-dialog__description");
                    paper.AddAttribute(25, "ChildContent", (RenderFragment)(text =>
                        text.AddContent(26, UserProfileResource.AreYouSure)));
                    paper.CloseComponent();
                    paper.AddMarkupContent(27, "\n\n                        ");

                    paper.OpenElement(28, "div");
                    paper.AddAttribute(29, "class", "mt-8 d-flex justify-center gap-2");

                    paper.OpenComponent<MudButton>(30);
                    paper.AddComponentParameter(31, "Class", "platform-btn rounded-lg logout-dialog__button--cancel");
                    paper.AddComponentParameter(32, "Color", Color.Transparent);
                    paper.AddComponentParameter(33, "DropShadow", false);
                    // Close button: calls OnCancelClick, which cancels the dialog without logging
                    // out.
                    paper.AddComponentParameter(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelClick));
                    paper.AddComponentParameter(35, "FullWidth", true);
                    paper.AddAttribute(36, "ChildContent", (RenderFragment)(button =>
                        button.AddContent(37, CallbackResource.CloseButton)));
                    paper.CloseComponent();
                    paper.AddMarkupContent(38, "\n                            ");

                    paper.OpenComponent<MudButton>(39);
                    // Logout button: calls OnOkClick, the only path that attempts navigation to
                    // the logout route.
                    paper.AddComponentParameter(40, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOkClick));
                    paper.AddComponentParameter(41, "Class", "platform-btn rounded-lg");
                    paper.AddComponentParameter(42, "Color", Color.Error);
                    paper.AddComponentParameter(43, "DropShadow", false);
                    paper.AddComponentParameter(44, "Variant", Variant.Filled);
                    paper.AddComponentParameter(45, "FullWidth", true);
                    paper.AddAttribute(46, "ChildContent", (RenderFragment)(button =>
                    {
                        button.OpenComponent<MudText>(47);
                        button.AddComponentParameter(48, "Class", "logout-dialog__button--ok");
                        button.AddAttribute(49, "ChildContent", (RenderFragment)(text =>
                            text.AddContent(50, UserProfileResource.Logout)));
                        button.CloseComponent();
                    }));
                    paper.CloseComponent();

                    paper.CloseElement();
                }));
                wrapper.CloseComponent();
            }));
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
