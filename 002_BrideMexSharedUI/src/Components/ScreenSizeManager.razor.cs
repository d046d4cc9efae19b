/*
 * Renders a rounded paper panel holding two message blocks, followed by a full-width button. Each
 * block is an avatar icon with a heading and body text from ScreenSizeManagerResource.
 * BuildRenderTree first checks IsVisible, which compares the current URI, relative to the base
 * URI, against _allowedUrls, and emits nothing on a listed path. RenderPaperContent builds the
 * panel body through the static helpers RenderAvatar and RenderText, which take a starting
 * sequence number and claim a fixed block of numbers after it. Clicking the button calls
 * GoToDownloadPage, which forces a full load of the listed path, where IsVisible is false and the
 * panel renders nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Collections.Generic;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components
{
    /// <summary>
    /// Takes no parameters; its only input is the injected NavigationManager, read on each render.
    /// </summary>
    public class ScreenSizeManager : ComponentBase
    {
        /// <summary>
        /// Inline SVG markup passed as the MudIcon Icon value for the first block. It is kept
        /// private, unlike DownloadIcon, which is internal and so reachable from other types in the
        /// assembly.
        /// </summary>
        private const string RotateIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M 12.609375 18.855469 L 5.125 11.371094 C 4.773438 11.015625 4.597656 10.601562 4.597656 10.125 C 4.597656 9.644531 4.773438 9.230469 5.125 8.878906 L 8.878906 5.128906 C 9.234375 4.777344 9.648438 4.601562 10.125 4.601562 C 10.601562 4.601562 11.015625 4.777344 11.367188 5.128906 L 18.851562 12.613281 C 19.203125 12.964844 19.378906 13.378906 19.378906 13.859375 C 19.378906 14.335938 19.203125 14.75 18.851562 15.101562 L 15.097656 18.855469 C 14.746094 19.207031 14.332031 19.378906 13.851562 19.378906 C 13.375 19.378906 12.960938 19.207031 12.609375 18.855469 Z M 13.632812 17.769531 C 13.691406 17.828125 13.765625 17.855469 13.855469 17.855469 C 13.945312 17.855469 14.019531 17.828125 14.078125 17.769531 L 17.769531 14.078125 C 17.828125 14.019531 17.855469 13.945312 17.855469 13.855469 C 17.855469 13.765625 17.828125 13.691406 17.769531 13.632812 L 10.34375 6.210938 C 10.289062 6.152344 10.214844 6.125 10.125 6.125 C 10.035156 6.125 9.960938 6.152344 9.902344 6.210938 L 6.210938 9.902344 C 6.152344 9.960938 6.125 10.035156 6.125 10.125 C 6.125 10.214844 6.152344 10.289062 6.210938 10.347656 Z M 13.214844 2.109375 L 15.726562 4.621094 C 15.863281 4.757812 15.9375 4.933594 15.9375 5.140625 C 15.941406 5.351562 15.871094 5.527344 15.726562 5.671875 C 15.582031 5.816406 15.40625 5.890625 15.199219 5.890625 C 14.992188 5.890625 14.816406 5.816406 14.671875 5.671875 L 10.539062 1.539062 C 10.371094 1.371094 10.324219 1.175781 10.402344 0.957031 C 10.476562 0.738281 10.632812 0.605469 10.871094 0.566406 C 11.066406 0.539062 11.253906 0.519531 11.433594 0.511719 C 11.617188 0.503906 11.804688 0.5 12 0.5 C 13.585938 0.5 15.074219 0.800781 16.46875 1.398438 C 17.863281 2 19.085938 2.820312 20.132812 3.867188 C 21.179688 4.914062 22 6.136719 22.601562 7.53125 C 23.199219 8.925781 23.5 10.414062 23.5 12 C 23.5 12.210938 23.425781 12.390625 23.285156 12.535156 C 23.140625 12.679688 22.960938 12.75 22.75 12.75 C 22.535156 12.75 22.359375 12.679688 22.214844 12.535156 C 22.070312 12.390625 22 12.210938 22 12 C 22 10.738281 21.777344 9.542969 21.328125 8.40625 C 20.878906 7.273438 20.265625 6.265625 19.480469 5.386719 C 18.699219 4.507812 17.773438 3.777344 16.699219 3.203125 C 15.625 2.625 14.464844 2.261719 13.214844 2.109375 Z M 10.785156 21.890625 L 8.273438 19.378906 C 8.132812 19.242188 8.0625 19.066406 8.058594 18.859375 C 8.058594 18.648438 8.128906 18.472656 8.273438 18.328125 C 8.417969 18.183594 8.59375 18.109375 8.800781 18.109375 C 9.007812 18.109375 9.179688 18.183594 9.328125 18.328125 L 13.460938 22.460938 C 13.628906 22.628906 13.675781 22.824219 13.597656 23.050781 C 13.523438 23.273438 13.367188 23.398438 13.128906 23.429688 C 12.933594 23.460938 12.746094 23.480469 12.566406 23.488281 C 12.382812 23.496094 12.195312 23.5 12 23.5 C 10.417969 23.5 8.929688 23.199219 7.53125 22.601562 C 6.132812 22.003906 4.910156 21.179688 3.867188 20.132812 C 2.820312 19.085938 1.996094 17.867188 1.398438 16.46875 C 0.800781 15.070312 0.5 13.582031 0.5 12 C 0.5 11.789062 0.570312 11.609375 0.714844 11.464844 C 0.859375 11.320312 1.039062 11.25 1.25 11.25 C 1.460938 11.25 1.640625 11.320312 1.785156 11.464844 C 1.925781 11.609375 2 11.789062 2 12 C 2 13.261719 2.222656 14.457031 2.671875 15.59375 C 3.121094 16.726562 3.734375 17.734375 4.515625 18.613281 C 5.300781 19.492188 6.226562 20.222656 7.300781 20.796875 C 8.371094 21.375 9.535156 21.738281 10.785156 21.890625 Z M 10.785156 21.890625\"/>\n    </svg>";

        internal const string DownloadIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M 7.308594 22.5 C 6.804688 22.5 6.375 22.324219 6.027344 21.976562 C 5.675781 21.625 5.5 21.199219 5.5 20.691406 L 5.5 3.308594 C 5.5 2.800781 5.675781 2.375 6.027344 2.023438 C 6.375 1.675781 6.804688 1.5 7.308594 1.5 L 14.039062 1.5 L 14.039062 3 L 7.308594 3 C 7.230469 3 7.160156 3.03125 7.097656 3.097656 C 7.03125 3.160156 7 3.230469 7 3.308594 L 7 4.25 L 14.039062 4.25 L 14.039062 5.75 L 7 5.75 L 7 18.25 L 17 18.25 L 17 16.25 L 18.5 16.25 L 18.5 20.691406 C 18.5 21.199219 18.324219 21.625 17.976562 21.976562 C 17.625 22.324219 17.199219 22.5 16.691406 22.5 Z M 7 19.75 L 7 20.691406 C 7 20.769531 7.03125 20.839844 7.097656 20.902344 C 7.160156 20.96875 7.230469 21 7.308594 21 L 16.691406 21 C 16.769531 21 16.839844 20.96875 16.90625 20.902344 C 16.96875 20.839844 17 20.769531 17 20.691406 L 17 19.75 Z M 17.25 10.785156 L 17.25 4 C 17.25 3.789062 17.324219 3.609375 17.464844 3.464844 C 17.609375 3.320312 17.789062 3.25 18 3.25 C 18.214844 3.25 18.390625 3.320312 18.535156 3.464844 C 18.679688 3.609375 18.75 3.789062 18.75 4 L 18.75 10.785156 L 21.074219 8.464844 C 21.210938 8.324219 21.386719 8.253906 21.59375 8.25 C 21.804688 8.246094 21.984375 8.320312 22.128906 8.464844 C 22.273438 8.609375 22.34375 8.785156 22.34375 8.992188 C 22.34375 9.195312 22.273438 9.371094 22.128906 9.515625 L 18.632812 13.011719 C 18.453125 13.191406 18.242188 13.28125 18 13.28125 C 17.757812 13.28125 17.546875 13.191406 17.367188 13.011719 L 13.875 9.515625 C 13.734375 9.378906 13.664062 9.203125 13.660156 8.996094 C 13.65625 8.785156 13.730469 8.609375 13.875 8.464844 C 14.019531 8.320312 14.195312 8.246094 14.402344 8.246094 C 14.605469 8.246094 14.78125 8.320312 14.925781 8.464844 Z M 17.25 10.785156\"/>\n    </svg>";

        /// <summary>
        /// Set by the framework's property injection before the first render; IsVisible and
        /// GoToDownloadPage both depend on it.
        /// </summary>
        [Inject]
        private NavigationManager NavManager { get; set; }

        /// <summary>
        /// Paths on which the panel is hidden, written relative to the base URI with no leading
        /// slash, so they match what IsVisible produces.
        /// </summary>
        private readonly List<string> _allowedUrls = new List<string> { "download-app" };

        private bool IsVisible => !_allowedUrls.Contains(NavManager.Uri.Replace(NavManager.BaseUri, string.Empty));

        private void GoToDownloadPage()
        {
            // The relative path resolves against the base URI; forceLoad true makes the browser
            // load the page from the server instead of routing within the running app.
            NavManager.NavigateTo("download-app", true);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Hidden means an empty render tree: no wrapper div and no paper.
            if (!IsVisible)
            {
                return;
            }

            // Sequence numbers are fixed literals per call site so the diff can match frames
            // between renders. This method uses 0–5, and RenderPaperContent continues from 6
            // inside the child fragment.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "screen-size-manager");
            builder.OpenComponent<MudPaper>(2);
            builder.AddComponentParameter(3, "Elevation", 0);
            builder.AddComponentParameter(4, "Class", "rounded-12 pa-4");
            // The method group is cast to RenderFragment so MudPaper receives it as ChildContent
            // and invokes it with its own builder when it renders.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderPaperContent);
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Each helper call reserves a block of numbers: RenderAvatar uses start through start+7,
        /// and RenderText uses start through start+3. Starting at 8, the avatar takes 8–15, so the
        /// markup after it uses 16. The heading at 17 takes 17–20, and the next markup picks up at
        /// 21. Any added call needs a gap of that size, or the numbers overlap.
        /// </summary>
        private void RenderPaperContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "rotate-message flex-column gap-3 align-center");
            RenderAvatar(builder, 8, RotateIcon);
            // Whitespace-only markup between sibling components; it takes its own sequence number
            // like any other frame.
            builder.AddMarkupContent(16, "\n                ");
            RenderText(builder, 17, "color-neutral--800 typo__500--18", ScreenSizeManagerResource.RotateYourDevice);
            builder.AddMarkupContent(21, "\n                ");
            RenderText(builder, 22, "color-neutral--500 typo__400--16", ScreenSizeManagerResource.RotateMessage);
            builder.CloseElement();

            // Both blocks are emitted on every visible render; nothing in this class chooses
            // between them.
            builder.AddMarkupContent(26, "\n            ");

            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "not-supported-message flex-column gap-1 align-center");
            // Same layout as the first block, with DownloadIcon and smaller gap and typography
            // classes. The avatar uses 29–36 and the texts use 38–41 and 43–46.
            RenderAvatar(builder, 29, DownloadIcon);
            builder.AddMarkupContent(37, "\n                ");
            RenderText(builder, 38, "color-neutral--800 typo__500--16", ScreenSizeManagerResource.DownloadBrideMex);
            builder.AddMarkupContent(42, "\n                ");
            RenderText(builder, 43, "color-neutral--500 typo__400--14", ScreenSizeManagerResource.DownloadMessage);
            builder.CloseElement();

            builder.AddMarkupContent(47, "\n            ");

            builder.OpenComponent<MudButton>(48);
            builder.AddComponentParameter(49, "FullWidth", true);
            builder.AddComponentParameter(50, "DropShadow", false);
            builder.AddComponentParameter(51, "Variant", Variant.Filled);
            builder.AddComponentParameter(52, "Color", Color.Primary);
            builder.AddComponentParameter(53, "Class", "mt-6");
            // Binding through EventCallback.Factory with this as receiver makes the component
            // re-render after the click handler runs.
            builder.AddComponentParameter(54, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToDownloadPage));
            // The button label is the only child content; sequence 56 belongs to the nested
            // builder.
            builder.AddAttribute(55, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                buttonBuilder.AddContent(56, ScreenSizeManagerResource.DownloadBrideMexApp);
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Static, so it needs no instance; icon is the SVG markup string. It consumes eight
        /// sequence numbers: start for the avatar, +1 to +3 for its parameters and child content,
        /// and +4 to +7 for the nested MudIcon.
        /// </summary>
        internal static void RenderAvatar(RenderTreeBuilder builder, int sequence, string icon)
        {
            builder.OpenComponent<MudAvatar>(sequence);
            builder.AddComponentParameter(sequence + 1, "Class", "mb-4 screen-size-manager__avatar");
            builder.AddComponentParameter(sequence + 2, "Size", Size.Large);
            // The lambda captures sequence and icon, so each call's fragment renders with the
            // values it was given.
            builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(iconBuilder =>
            {
                iconBuilder.OpenComponent<MudIcon>(sequence + 4);
                iconBuilder.AddComponentParameter(sequence + 5, "Icon", icon);
                iconBuilder.AddComponentParameter(sequence + 6, "Color", Color.Primary);
                iconBuilder.AddComponentParameter(sequence + 7, "Size", Size.Large);
                iconBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Consumes four sequence numbers: start for the MudText, +1 for Class, +2 for the child
        /// content and +3 for the text inside it. Because text goes through AddContent, it is
        /// encoded as plain text, not parsed as markup.
        /// </summary>
        internal static void RenderText(RenderTreeBuilder builder, int sequence, string cssClass, string text)
        {
            builder.OpenComponent<MudText>(sequence);
            builder.AddComponentParameter(sequence + 1, "Class", cssClass);
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(textBuilder =>
            {
                textBuilder.AddContent(sequence + 3, text);
            }));
            builder.CloseComponent();
        }
    }
}
