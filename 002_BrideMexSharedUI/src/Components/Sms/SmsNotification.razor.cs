/*
 * Renders a snackbar notification for one incoming SMS. It shows an avatar, the sender, a dot
 * separator, the message time in the user's time zone, a shortened preview of the text, and Close
 * and View actions. The render tree is built by hand from MudBlazor components. Both the top-right
 * close icon and the Close button remove this snackbar through the injected ISnackbar using Key,
 * while View leaves the page with a full navigation to the SMS screen for the message's DID and
 * conversation.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Common.Extensions;

namespace BrideMex.SharedUI.Components.Sms;

public class SmsNotification : ComponentBase
{
    /// <summary>
    /// Inline SVG markup passed as the MudIcon Icon value for the avatar. The 24px size is fixed in
    /// its style attribute.
    /// </summary>
    private const string AvatarIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M12 11.6922C11.0375 11.6922 10.2136 11.3495 9.52815 10.6641C8.84273 9.97873 8.50002 9.15478 8.50002 8.1923C8.50002 7.2298 8.84273 6.40585 9.52815 5.72045C10.2136 5.03503 11.0375 4.69232 12 4.69232C12.9625 4.69232 13.7864 5.03503 14.4718 5.72045C15.1573 6.40585 15.5 7.2298 15.5 8.1923C15.5 9.15478 15.1573 9.97873 14.4718 10.6641C13.7864 11.3495 12.9625 11.6922 12 11.6922ZM17.9808 19.3076H6.01922C5.59744 19.3076 5.2388 19.1599 4.9433 18.8643C4.64778 18.5688 4.50002 18.2102 4.50002 17.7884V17.0846C4.50002 16.5948 4.63304 16.1413 4.89907 15.724C5.16509 15.3067 5.52053 14.9859 5.9654 14.7615C6.95386 14.2769 7.95098 13.9134 8.95675 13.6711C9.96251 13.4288 10.9769 13.3077 12 13.3077C13.0231 13.3077 14.0375 13.4288 15.0432 13.6711C16.049 13.9134 17.0461 14.2769 18.0346 14.7615C18.4795 14.9859 18.8349 15.3067 19.1009 15.724C19.367 16.1413 19.5 16.5948 19.5 17.0846V17.7884C19.5 18.2102 19.3522 18.5688 19.0567 18.8643C18.7612 19.1599 18.4026 19.3076 17.9808 19.3076ZM6 17.8076H18V17.0846C18 16.882 17.9413 16.6945 17.824 16.5221C17.7067 16.3496 17.5474 16.2089 17.3461 16.0999C16.4846 15.6756 15.6061 15.3541 14.7107 15.1355C13.8153 14.9169 12.9117 14.8076 12 14.8076C11.0883 14.8076 10.1847 14.9169 9.2893 15.1355C8.39386 15.3541 7.51538 15.6756 6.65385 16.0999C6.45256 16.2089 6.29327 16.3496 6.17597 16.5221C6.05866 16.6945 6 16.882 6 17.0846V17.8076ZM12 10.1923C12.55 10.1923 13.0208 9.99646 13.4125 9.6048C13.8042 9.21313 14 8.7423 14 8.1923C14 7.6423 13.8042 7.17146 13.4125 6.7798C13.0208 6.38813 12.55 6.1923 12 6.1923C11.45 6.1923 10.9792 6.38813 10.5875 6.7798C10.1958 7.17146 10 7.6423 10 8.1923C10 8.7423 10.1958 9.21313 10.5875 9.6048C10.9792 9.99646 11.45 10.1923 12 10.1923Z\" />\n    </svg>";

    /// <summary>
    /// Inline SVG markup for the top-right MudIconButton.
    /// </summary>
    private const string CloseIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M12 13.0538L6.9269 18.1269C6.78845 18.2654 6.61442 18.3362 6.4048 18.3394C6.1952 18.3426 6.01797 18.2718 5.8731 18.1269C5.72822 17.982 5.65578 17.8064 5.65578 17.6C5.65578 17.3936 5.72822 17.218 5.8731 17.0731L10.9462 12L5.8731 6.92689C5.73464 6.78844 5.6638 6.6144 5.6606 6.40479C5.65739 6.19519 5.72822 6.01795 5.8731 5.87309C6.01797 5.7282 6.1936 5.65576 6.4 5.65576C6.6064 5.65576 6.78203 5.7282 6.9269 5.87309L12 10.9462L17.0731 5.87309C17.2116 5.73462 17.3856 5.66379 17.5952 5.66059C17.8048 5.65737 17.982 5.7282 18.1269 5.87309C18.2718 6.01795 18.3442 6.19359 18.3442 6.39999C18.3442 6.60639 18.2718 6.78202 18.1269 6.92689L13.0538 12L18.1269 17.0731C18.2654 17.2115 18.3362 17.3856 18.3394 17.5952C18.3426 17.8048 18.2718 17.982 18.1269 18.1269C17.982 18.2718 17.8064 18.3442 17.6 18.3442C17.3936 18.3442 17.218 18.2718 17.0731 18.1269L12 13.0538Z\" />\n    </svg>";

    /// <summary>
    /// Snackbar key this notification was shown under. OnCloseClicked removes the snackbar by this
    /// value, so it must match the key used when the snackbar was added.
    /// </summary>
    [Parameter]
    public string Key { get; set; }

    /// <summary>
    /// Supplies From, Time and Text for display, and DidId and ConversationId for the View link.
    /// All of these are read during render or click, so a null Message fails there.
    /// </summary>
    [Parameter]
    public InboxMessageNotification Message { get; set; }

    [Inject] private IBaseInfoServices BaseInfo { get; set; }
    [Inject] private ISnackbar SnackbarService { get; set; }
    [Inject] private NavigationManager NavManager { get; set; }

    /// <summary>
    /// Shared by the close icon button and the Close text button. It removes only the snackbar
    /// registered under Key.
    /// </summary>
    private void OnCloseClicked()
    {
        SnackbarService.RemoveByKey(Key);
    }

    /// <summary>
    /// The values are interpolated as they are, so DidId 5 and ConversationId 9 give
    /// "/sms?Id=5&amp;ConversationId=9". forceLoad makes the browser reload the whole page instead
    /// of using in-app routing.
    /// </summary>
    private void OnViewClicked()
    {
        string url = $"/sms?Id={Message.DidId}&ConversationId={Message.ConversationId}";

        NavManager.NavigateTo(url, forceLoad: true);
    }

    /// <summary>
    /// Sequence numbers are fixed constants so Blazor's diff can match frames between renders. Each
    /// OpenElement or OpenComponent must be matched by a Close call in the same nesting order, or
    /// the tree is malformed.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Class", "sms-notification__paper");
        // MudPaper's content is passed as a RenderFragment lambda. It writes into its own builder,
        // named paper, while the outer builder only opens and closes the component.
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenElement(3, "div");
            paper.AddAttribute(4, "class", "d-flex");

            paper.OpenComponent<MudAvatar>(5);
            paper.AddComponentParameter(6, "Class", "mr-3 sms-inbox__avatar");
            paper.AddComponentParameter(7, "Size", Size.Large);
            paper.AddAttribute(8, "ChildContent", (RenderFragment)(avatar =>
            {
                avatar.OpenComponent<MudIcon>(9);
                avatar.AddComponentParameter(10, "Icon", AvatarIcon);
                avatar.CloseComponent();
            }));
            paper.CloseComponent();
            // Whitespace text between elements, kept so the output spacing matches the markup
            // layout.
            paper.AddMarkupContent(11, "\n        ");

            // Right-hand column that takes the remaining width. It holds the header row and the
            // preview text.
            paper.OpenElement(12, "div");
            paper.AddAttribute(13, "class", "w-100");

            paper.OpenElement(14, "div");
            paper.AddAttribute(15, "class", "d-flex justify-space-between mb-2");

            // Groups sender, separator and time inline on the left of the header row, so
            // justify-space-between pushes the close icon to the right.
            paper.OpenElement(16, "div");

            paper.OpenComponent<MudText>(17);
            paper.AddComponentParameter(18, "Inline", true);
            paper.AddComponentParameter(19, "Class", "color-base--white typo__700--16");
            paper.AddAttribute(20, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(21, Message.From);
            }));
            paper.CloseComponent();
            paper.AddMarkupContent(22, "\n                    ");

            paper.OpenComponent<MudText>(23);
            paper.AddComponentParameter(24, "Inline", true);
            paper.AddComponentParameter(25, "Class", "color-neutral--500 typo__700--16 mx-1");
            paper.AddAttribute(26, "ChildContent", (RenderFragment)(text =>
            {
                text.AddMarkupContent(27, "•");
            }));
            paper.CloseComponent();
            paper.AddMarkupContent(28, "\n                    ");

            paper.OpenComponent<MudText>(29);
            paper.AddComponentParameter(30, "Inline", true);
            paper.AddComponentParameter(31, "Class", "color-base--white typo__700--12");
            paper.AddAttribute(32, "ChildContent", (RenderFragment)(text =>
            {
                // Message.Time is first converted to the user's time zone from IBaseInfoServices,
                // then formatted by DateTimeUtil.ToPrettyString with false as its second argument.
                text.AddContent(33, DateTimeUtil.ToPrettyString(DateTimeUtil.ToTimeZone(Message.Time, BaseInfo.UserTimeZone), false));
            }));
            paper.CloseComponent();

            // Closes the sender/time group.
            paper.CloseElement();
            paper.AddMarkupContent(34, "\n                ");

            paper.OpenComponent<MudIconButton>(35);
            // Creating the callback with this as receiver makes Blazor re-render this component
            // after the handler runs.
            paper.AddComponentParameter(36, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCloseClicked));
            paper.AddComponentParameter(37, "Icon", CloseIcon);
            paper.AddComponentParameter(38, "Class", "color-base--white pa-0");
            paper.AddComponentParameter(39, "Size", Size.Small);
            paper.CloseComponent();

            // Closes the header row.
            paper.CloseElement();
            paper.AddMarkupContent(40, "\n            ");

            paper.OpenComponent<MudText>(41);
            paper.AddComponentParameter(42, "Inline", true);
            paper.AddComponentParameter(43, "Class", "color-neutral--100 typo__400--12");
            paper.AddAttribute(44, "ChildContent", (RenderFragment)(text =>
            {
                // The preview is Message.Text passed through StringExtension.MakeShortFromBegin
                // with a limit of 40.
                text.AddContent(45, StringExtension.MakeShortFromBegin(Message.Text, 40));
            }));
            paper.CloseComponent();

            // Closes the right-hand column, then the avatar-and-content row.
            paper.CloseElement();
            paper.CloseElement();
            paper.AddMarkupContent(46, "\n    ");

            // Footer row with the Close and View buttons aligned to the right.
            paper.OpenElement(47, "div");
            paper.AddAttribute(48, "class", "d-flex justify-end mt-6");

            paper.OpenComponent<MudButton>(49);
            paper.AddComponentParameter(50, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCloseClicked));
            paper.AddComponentParameter(51, "Class", "color-neutral--500 typo__700--14 pa-0 d-flex justify-end");
            paper.AddAttribute(52, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(53, SmsResource.Close);
            }));
            paper.CloseComponent();
            paper.AddMarkupContent(54, "\n        ");

            paper.OpenComponent<MudButton>(55);
            paper.AddComponentParameter(56, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnViewClicked));
            paper.AddComponentParameter(57, "Class", "color-primary--600 typo__700--14 pa-0 d-flex justify-end");
            paper.AddAttribute(58, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(59, SmsResource.View);
            }));
            paper.CloseComponent();

            paper.CloseElement();
        }));
        // Closes MudPaper, the single root of this component's output.
        builder.CloseComponent();
    }
}
