/*
 * Renders a three-dot menu for one SMS conversation. Each menu item opens a confirmation dialog
 * and, once the user confirms, passes the conversation id to a callback supplied by the parent.
 * BuildRenderTree builds the MudMenu, BuildMenuItems fills it with a Clear history item (left out
 * for drafts) and a Delete item, and BuildMenuItemContent lays out each item's icon and label.
 * Clicking an item runs OnClearHistory or OnDelete, which show an AlertDialog through the injected
 * dialog service, await its result and call the matching callback only when the dialog was not
 * canceled. The component keeps no state beyond its parameters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.SharedUI.Components.Dialogs;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Sms
{
    public class SmsInboxMore : ComponentBase
    {
        /// <summary>
        /// SVG markup used as the menu button's Icon; MudBlazor renders an icon string that holds
        /// raw SVG as inline markup.
        /// </summary>
        private const string MoreIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M6.23078 13.5C5.81829 13.5 5.46518 13.3531 5.17143 13.0593C4.87769 12.7656 4.73083 12.4125 4.73083 12C4.73083 11.5875 4.87769 11.2344 5.17143 10.9406C5.46518 10.6469 5.81829 10.5 6.23078 10.5C6.64328 10.5 6.99639 10.6469 7.29013 10.9406C7.58388 11.2344 7.73075 11.5875 7.73075 12C7.73075 12.4125 7.58388 12.7656 7.29013 13.0593C6.99639 13.3531 6.64328 13.5 6.23078 13.5ZM12 13.5C11.5875 13.5 11.2344 13.3531 10.9407 13.0593C10.6469 12.7656 10.5 12.4125 10.5 12C10.5 11.5875 10.6469 11.2344 10.9407 10.9406C11.2344 10.6469 11.5875 10.5 12 10.5C12.4125 10.5 12.7656 10.6469 13.0594 10.9406C13.3531 11.2344 13.5 11.5875 13.5 12C13.5 12.4125 13.3531 12.7656 13.0594 13.0593C12.7656 13.3531 12.4125 13.5 12 13.5ZM17.7692 13.5C17.3567 13.5 17.0036 13.3531 16.7099 13.0593C16.4161 12.7656 16.2693 12.4125 16.2693 12C16.2693 11.5875 16.4161 11.2344 16.7099 10.9406C17.0036 10.6469 17.3567 10.5 17.7692 10.5C18.1817 10.5 18.5348 10.6469 18.8286 10.9406C19.1223 11.2344 19.2692 11.5875 19.2692 12C19.2692 12.4125 19.1223 12.7656 18.8286 13.0593C18.5348 13.3531 18.1817 13.5 17.7692 13.5Z\" />\n    </svg>";

        /// <summary>
        /// Used both as the Delete menu item's icon and as the delete dialog's IconDialog, so the
        /// item and its dialog show the same graphic.
        /// </summary>
        private const string TrashIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M7.3077 20.5C6.80257 20.5 6.375 20.325 6.025 19.975C5.675 19.625 5.5 19.1974 5.5 18.6923V5.99999H5.25C5.03718 5.99999 4.85898 5.9282 4.7154 5.78462C4.5718 5.64103 4.5 5.46283 4.5 5.25002C4.5 5.0372 4.5718 4.859 4.7154 4.71542C4.85898 4.57182 5.03718 4.50002 5.25 4.50002H8.99997C8.99997 4.24875 9.08779 4.0385 9.26342 3.86927C9.43907 3.70003 9.65254 3.61542 9.90382 3.61542H14.0961C14.3474 3.61542 14.5609 3.70003 14.7365 3.86927C14.9122 4.0385 15 4.24875 15 4.50002H18.75C18.9628 4.50002 19.141 4.57182 19.2845 4.71542C19.4281 4.859 19.5 5.0372 19.5 5.25002C19.5 5.46283 19.4281 5.64103 19.2845 5.78462C19.141 5.9282 18.9628 5.99999 18.75 5.99999H18.5V18.6923C18.5 19.1974 18.325 19.625 17.975 19.975C17.625 20.325 17.1974 20.5 16.6922 20.5H7.3077ZM6.99997 5.99999V18.6923C6.99997 18.782 7.02883 18.8557 7.08652 18.9134C7.14422 18.9711 7.21795 19 7.3077 19H16.6922C16.782 19 16.8557 18.9711 16.9134 18.9134C16.9711 18.8557 17 18.782 17 18.6923V5.99999H6.99997ZM9.40385 16.25C9.40385 16.4628 9.47564 16.641 9.61922 16.7846C9.76281 16.9282 9.94101 17 10.1538 17C10.3666 17 10.5448 16.9282 10.6884 16.7846C10.832 16.641 10.9038 16.4628 10.9038 16.25V8.74997C10.9038 8.53715 10.832 8.35895 10.6884 8.21537C10.5448 8.07178 10.3666 7.99999 10.1538 7.99999C9.94101 7.99999 9.76281 8.07178 9.61922 8.21537C9.47564 8.35895 9.40385 8.53715 9.40385 8.74997V16.25ZM13.0961 16.25C13.0961 16.4628 13.1679 16.641 13.3115 16.7846C13.4551 16.9282 13.6333 17 13.8461 17C14.0589 17 14.2371 16.9282 14.3807 16.7846C14.5243 16.641 14.5961 16.4628 14.5961 16.25V8.74997C14.5961 8.53715 14.5243 8.35895 14.3807 8.21537C14.2371 8.07178 14.0589 7.99999 13.8461 7.99999C13.6333 7.99999 13.4551 8.07178 13.3115 8.21537C13.1679 8.35895 13.0961 8.53715 13.0961 8.74997V16.25ZM6.99997 5.99999V18.6923C6.99997 18.782 7.02883 18.8557 7.08652 18.9134C7.14422 18.9711 7.21795 19 7.3077 19H6.99997V5.99999Z\"/>\n    </svg>";

        /// <summary>
        /// Shared by the Clear history menu item and its confirmation dialog, in the same way
        /// TrashIcon is shared.
        /// </summary>
        private const string EraserIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M 10.847656 11.25 L 13.152344 11.25 L 13.152344 4.097656 C 13.152344 3.773438 13.042969 3.503906 12.816406 3.277344 C 12.59375 3.054688 12.320312 2.941406 12 2.941406 C 11.679688 2.941406 11.40625 3.054688 11.183594 3.277344 C 10.957031 3.503906 10.847656 3.773438 10.847656 4.097656 Z M 4.941406 15.058594 L 19.058594 15.058594 L 19.058594 13.058594 C 19.058594 12.96875 19.027344 12.894531 18.972656 12.835938 C 18.914062 12.78125 18.839844 12.75 18.75 12.75 L 5.25 12.75 C 5.160156 12.75 5.085938 12.78125 5.027344 12.835938 C 4.972656 12.894531 4.941406 12.96875 4.941406 13.058594 Z M 3.820312 21.058594 L 6.347656 21.058594 L 6.347656 18.808594 C 6.347656 18.597656 6.417969 18.417969 6.5625 18.273438 C 6.707031 18.128906 6.882812 18.058594 7.097656 18.058594 C 7.308594 18.058594 7.488281 18.128906 7.628906 18.273438 C 7.773438 18.417969 7.847656 18.597656 7.847656 18.808594 L 7.847656 21.058594 L 11.25 21.058594 L 11.25 18.808594 C 11.25 18.597656 11.320312 18.417969 11.464844 18.273438 C 11.609375 18.128906 11.789062 18.058594 12 18.058594 C 12.214844 18.058594 12.390625 18.128906 12.535156 18.273438 C 12.679688 18.417969 12.75 18.597656 12.75 18.808594 L 12.75 21.058594 L 16.152344 21.058594 L 16.152344 18.808594 C 16.152344 18.597656 16.226562 18.417969 16.371094 18.273438 C 16.511719 18.128906 16.691406 18.058594 16.902344 18.058594 C 17.117188 18.058594 17.292969 18.128906 17.4375 18.273438 C 17.582031 18.417969 17.652344 18.597656 17.652344 18.808594 L 17.652344 21.058594 L 20.179688 21.058594 C 20.285156 21.058594 20.367188 21.019531 20.429688 20.9375 C 20.496094 20.859375 20.511719 20.769531 20.480469 20.671875 L 19.363281 16.558594 L 4.636719 16.558594 L 3.519531 20.671875 C 3.488281 20.769531 3.503906 20.859375 3.570312 20.9375 C 3.632812 21.019531 3.714844 21.058594 3.820312 21.058594 Z M 20.257812 22.558594 L 3.742188 22.558594 C 3.175781 22.558594 2.714844 22.332031 2.359375 21.878906 C 2.003906 21.425781 1.902344 20.921875 2.058594 20.367188 L 3.441406 15.222656 L 3.441406 13 C 3.441406 12.515625 3.613281 12.101562 3.953125 11.761719 C 4.292969 11.421875 4.707031 11.25 5.191406 11.25 L 9.347656 11.25 L 9.347656 4.097656 C 9.347656 3.359375 9.605469 2.734375 10.121094 2.21875 C 10.636719 1.699219 11.261719 1.441406 12 1.441406 C 12.738281 1.441406 13.363281 1.699219 13.878906 2.21875 C 14.394531 2.734375 14.652344 3.359375 14.652344 4.097656 L 14.652344 11.25 L 18.808594 11.25 C 19.292969 11.25 19.707031 11.421875 20.046875 11.761719 C 20.386719 12.101562 20.558594 12.515625 20.558594 13 L 20.558594 15.222656 L 21.941406 20.386719 C 22.125 20.933594 22.039062 21.433594 21.679688 21.882812 C 21.320312 22.332031 20.84375 22.558594 20.257812 22.558594 Z M 20.257812 22.558594 \"/>\n    </svg>";

        /// <summary>
        /// Takes a list of ids, but OnDelete always passes a list with one element. It is called
        /// through the null-forgiving operator, so the parent must set it whenever the Delete item
        /// can be clicked.
        /// </summary>
        [Parameter]
        public Func<List<Guid>, Task>? DeleteConversations { get; set; }

        /// <summary>
        /// Called through the null-forgiving operator once the clear dialog is confirmed, so the
        /// parent must set it unless IsDraft hides the Clear history item.
        /// </summary>
        [Parameter]
        public Func<Guid, Task>? ClearConversationHistory { get; set; }

        /// <summary>
        /// Read only after the dialog closes, so the callbacks receive whatever value the parameter
        /// holds at confirmation time.
        /// </summary>
        [Parameter]
        public Guid ConversationId { get; set; }

        /// <summary>
        /// When true, BuildMenuItems skips the Clear history item, leaving Delete as the only
        /// entry.
        /// </summary>
        [Parameter]
        public bool IsDraft { get; set; }

        /// <summary>
        /// Fills the placeholder in the clear dialog's title; with the default empty string, the
        /// placeholder is replaced by nothing.
        /// </summary>
        [Parameter]
        public string Contact { get; set; } = string.Empty;

        /// <summary>
        /// Set by dependency injection before the component first renders, so the click handlers
        /// can use it without a null check.
        /// </summary>
        [Inject]
        private IDialogService DialogService { get; set; }

        private async Task OnDelete()
        {
            // The keys are matched by name to AlertDialog's parameters, so renaming a parameter
            // there silently drops the value here.
            var parameters = new DialogParameters
            {
                { "DialogClass", "sms-inbox__more-delete-dialog" },
                { "AvatarClass", "sms-inbox__more-delete-avatar" },

                { "IconDialog", TrashIcon },
                { "IconColor", Color.Error },

                { "Title", SmsResource.DeleteConversation },
                { "TitleColor", Color.Error },

                { "Message", SmsResource.DeleteConversationMessage },

                { "OkText", SmsResource.Delete },

                { "ShowCancel", true },
                { "CancelTitle", SmsResource.Cancel },
            };

            // CloseOnEscapeKey makes Escape close the dialog as canceled. NoHeader hides
            // MudBlazor's title bar, so the title argument of ShowAsync is not displayed; the
            // visible heading comes from the "Title" parameter.
            var options = new DialogOptions()
            {
                CloseOnEscapeKey = true,
                NoHeader = true,
            };

            // ShowAsync returns a dialog reference right away. Awaiting Result then suspends until
            // the user closes the dialog by OK, Cancel or Escape.
            var dialog = await DialogService.ShowAsync<AlertDialog>(SmsResource.DeleteConversation, parameters, options);
            var result = await dialog.Result;

            // Only an OK close reaches the callback; Cancel and Escape both yield a canceled
            // result and end the method without doing anything.
            if (result!.Canceled == false)
            {
                // Wraps the single id in a new list to fit the callback's list signature.
                await DeleteConversations!.Invoke(new List<Guid> { ConversationId });
            }
        }

        private async Task OnClearHistory()
        {
            // Builds the same dialog layout as OnDelete but with the eraser icon and clear-history
            // texts. The title is string.Format of the resource with Contact, so the resource's
            // {0} becomes the contact.
            var parameters = new DialogParameters
            {
                { "DialogClass", "sms-inbox__more-delete-dialog" },
                { "AvatarClass", "sms-inbox__more-delete-avatar" },

                { "IconDialog", EraserIcon },
                { "IconColor", Color.Error },

                { "Title", string.Format(SmsResource.ClearHistoryTitle, Contact) },
                { "TitleColor", Color.Error },

                { "Message", SmsResource.ClearHistoryMessage },

                { "OkText", SmsResource.Clear },

                { "ShowCancel", true },
                { "CancelTitle", SmsResource.Cancel },
            };

            var options = new DialogOptions()
            {
                CloseOnEscapeKey = true,
                NoHeader = true,
            };

            // The header title differs from OnDelete's, though NoHeader keeps it hidden here as
            // well.
            var dialog = await DialogService.ShowAsync<AlertDialog>(SmsResource.ClearHistory, parameters, options);
            var result = await dialog.Result;

            if (result!.Canceled == false)
            {
                // Passes the bare id rather than a list, matching ClearConversationHistory's
                // signature.
                await ClearConversationHistory!.Invoke(ConversationId);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Built by hand instead of in markup. Sequence numbers 0–6 are fixed constants so
            // Blazor's diff can match each parameter across renders.
            builder.OpenComponent<MudMenu>(0);
            builder.AddComponentParameter(1, "Class", "sms-inbox__more-btn");
            builder.AddComponentParameter(2, "Icon", MoreIcon);
            builder.AddComponentParameter(3, "PopoverClass", "sms-inbox__more-popover");
            // AnchorOrigin BottomRight with TransformOrigin TopRight places the popover's
            // top-right corner at the button's bottom-right corner, so the menu drops down aligned
            // to the button's right edge.
            builder.AddComponentParameter(4, "AnchorOrigin", Origin.BottomRight);
            builder.AddComponentParameter(5, "TransformOrigin", Origin.TopRight);
            // The cast turns the method group into a RenderFragment delegate, which the
            // ChildContent parameter requires.
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildMenuItems);
            builder.CloseComponent();
        }

        private void BuildMenuItems(RenderTreeBuilder builder)
        {
            // The delete item keeps sequence numbers 3–5 whether or not this block runs. That lets
            // the render-tree diff recognize the same Delete item when IsDraft changes, instead of
            // treating it as new.
            if (!IsDraft)
            {
                builder.OpenComponent<MudMenuItem>(0);
                // Passing this as the receiver makes the component re-render after the async
                // handler completes.
                builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClearHistory));
                builder.AddComponentParameter(2, "ChildContent", BuildMenuItemContent(EraserIcon, SmsResource.ClearHistory));
                builder.CloseComponent();
            }

            builder.OpenComponent<MudMenuItem>(3);
            builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDelete));
            builder.AddComponentParameter(5, "ChildContent", BuildMenuItemContent(TrashIcon, SmsResource.Delete));
            builder.CloseComponent();
        }

        /// <summary>
        /// Static because it uses only its arguments. The returned lambda captures icon and text,
        /// and its sequence numbers 0–10 are local to that fragment.
        /// </summary>
        private static RenderFragment BuildMenuItemContent(string icon, string text) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex align-center");

            builder.OpenComponent<MudIcon>(2);
            builder.AddComponentParameter(3, "Icon", icon);
            builder.AddComponentParameter(4, "Size", Size.Small);
            builder.AddComponentParameter(5, "Class", "mr-2");
            builder.CloseComponent();

            // Inserts a line break between the icon and the label in the markup, the same
            // whitespace a Razor template would emit between the two elements.
            builder.AddMarkupContent(6, "\n");

            builder.OpenComponent<MudText>(7);
            builder.AddComponentParameter(8, "Inline", true);
            builder.AddComponentParameter(9, "Class", "typo__500--14 color-neutral--700");
            // AddContent treats text as plain text and HTML-encodes it, unlike the icon strings,
            // which are rendered as markup.
            builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();

            builder.CloseElement();
        };
    }
}
