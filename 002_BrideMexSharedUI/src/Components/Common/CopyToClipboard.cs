/*
 * Renders a small icon button that writes the Text parameter to the browser clipboard through
 * JavaScript interop, then shows a success toast. BuildRenderTree emits the button only when Text
 * has visible characters. Its click callback runs Copy, which awaits the
 * navigator.clipboard.writeText call before raising the toast, so a write that throws stops the
 * toast from appearing.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Common
{
    public class CopyToClipboard : ComponentBase
    {
        /// <summary>
        /// Text to copy; a null, empty or whitespace-only value renders nothing at all.
        /// </summary>
        [Parameter] public string Text { get; set; }
        [Inject] private ToastUtil ToastUtil { get; set; }
        [Inject] private IJSRuntime JsRuntime { get; set; }

        /// <summary>
        /// Copy reads Text at click time, so it copies the latest parameter value; the empty-string
        /// fallback keeps a null from reaching the JavaScript call.
        /// </summary>
        private async Task Copy()
        {
            await JsRuntime.InvokeVoidAsync("navigator.clipboard.writeText", Text ?? string.Empty);
            ToastUtil.ShowSingleLineSuccess(PurchaseHistoryResource.CopyToClipboardMsg, 2000);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The whitespace check means a value such as "  " hides the button entirely instead of
            // offering an empty copy.
            if (!string.IsNullOrWhiteSpace(Text))
            {
                builder.OpenComponent<MudButton>(0);
                // Creating the callback with this as receiver makes Blazor re-render this
                // component after the click completes; the Func<Task> cast selects the
                // asynchronous overload of Create.
                builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, (Func<Task>)(() => Copy())));
                builder.AddComponentParameter(2, "Class", "text-wrapper__copy-btn pa-0");
                builder.AddComponentParameter(3, "ChildContent", (RenderFragment)((builder2) =>
                {
                    builder2.OpenComponent<MudIcon>(4);
                    // The Icon parameter takes inline SVG markup as a string rather than an icon
                    // name.
                    builder2.AddComponentParameter(5, "Icon", "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M9.275 17.8C8.75833 17.8 8.325 17.625 7.975 17.275C7.625 16.925 7.45 16.5 7.45 16V4.62499C7.45 4.10832 7.625 3.67499 7.975 3.32499C8.325 2.97499 8.75833 2.79999 9.275 2.79999H17.625C18.125 2.79999 18.5543 2.97899 18.913 3.33699C19.271 3.69565 19.45 4.12499 19.45 4.62499V16C19.45 16.5 19.271 16.925 18.913 17.275C18.5543 17.625 18.125 17.8 17.625 17.8H9.275ZM9.275 16.3H17.625C17.725 16.3 17.8043 16.2707 17.863 16.212C17.921 16.154 17.95 16.0833 17.95 16V4.62499C17.95 4.52499 17.921 4.44565 17.863 4.38699C17.8043 4.32899 17.725 4.29999 17.625 4.29999H9.275C9.175 4.29999 9.096 4.32899 9.038 4.38699C8.97933 4.44565 8.95 4.52499 8.95 4.62499V16C8.95 16.0833 8.97933 16.154 9.038 16.212C9.096 16.2707 9.175 16.3 9.275 16.3ZM5.75 21.3C5.25 21.3 4.825 21.125 4.475 20.775C4.125 20.425 3.95 20 3.95 19.5V7.54999C3.95 7.34999 4.02066 7.17499 4.162 7.02499C4.304 6.87499 4.48333 6.79999 4.7 6.79999C4.9 6.79999 5.075 6.87499 5.225 7.02499C5.375 7.17499 5.45 7.34999 5.45 7.54999V19.5C5.45 19.5833 5.479 19.654 5.537 19.712C5.59566 19.7707 5.66666 19.8 5.75 19.8H14.7C14.9 19.8 15.075 19.875 15.225 20.025C15.375 20.175 15.45 20.35 15.45 20.55C15.45 20.7667 15.375 20.9457 15.225 21.087C15.075 21.229 14.9 21.3 14.7 21.3H5.75Z\"/>\n    </svg>");
                    builder2.AddComponentParameter(6, "Size", Size.Small);
                    builder2.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }
    }
}
