/*
 * Builds a Blazor panel for an incoming call that offers three actions: answer, hang up and
 * answer, or decline. Each action sends the incoming call's Id to the injected SIP service. The
 * markup is built by hand in BuildRenderTree, which binds each button's click to one of the
 * private handlers. Each handler catches its own exceptions and passes them to
 * DisplayErrorMessage, which shows a generic error toast and logs the handler-specific message.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.Calls;
using BrideMex.SharedUI.Components.Common;
using BrideMex.SharedUI.Enums;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.IncomingCallToCall
{
    /// <summary>
    /// Derives from ComponentBase directly and overrides BuildRenderTree, so every element and
    /// attribute below is emitted in code rather than from Razor markup.
    /// </summary>
    public class IncomingCallToHoldCall : ComponentBase
    {
        /// <summary>
        /// Both icon constants are passed as raw SVG markup through the Icon parameter of the
        /// MudBlazor icon components. CallIcon is used by the answer button and by the answer half
        /// of the combined button.
        /// </summary>
        private const string CallIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M6.54 5c.06.89.21 1.76.45 2.59l-1.2 1.2c-.41-1.2-.67-2.47-.76-3.79h1.51m9.86 12.02c.85.24 1.72.39 2.6.45v1.49c-1.32-.09-2.59-.35-3.8-.75l1.2-1.19M7.5 3H4c-.55 0-1 .45-1 1 0 9.39 7.61 17 17 17 .55 0 1-.45 1-1v-3.49c0-.55-.45-1-1-1-1.24 0-2.45-.2-3.57-.57-.1-.04-.21-.05-.31-.05-.26 0-.51.1-.71.29l-2.2 2.2c-2.83-1.45-5.15-3.76-6.59-6.59l2.2-2.2c.28-.28.36-.67.25-1.02C8.7 6.45 8.5 5.25 8.5 4c0-.55-.45-1-1-1z\"/>";
        /// <summary>
        /// Used by the decline button and by the decline half of the combined button.
        /// </summary>
        private const string CallEndIcon = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M18.59 10.52c1.05.51 2.04 1.15 2.96 1.91l-1.07 1.07c-.58-.47-1.21-.89-1.88-1.27v-1.71m-13.2 0v1.7c-.65.37-1.28.79-1.87 1.27l-1.07-1.07c.91-.75 1.9-1.38 2.94-1.9M12 7C7.46 7 3.34 8.78.29 11.67c-.18.18-.29.43-.29.71s.11.53.29.7l2.48 2.48c.18.18.43.29.71.29.27 0 .52-.1.7-.28.79-.73 1.68-1.36 2.66-1.85.33-.16.56-.51.56-.9v-3.1C8.85 9.25 10.4 9 12 9s3.15.25 4.59.73v3.1c0 .4.23.74.56.9.98.49 1.88 1.11 2.67 1.85.18.17.43.28.7.28.28 0 .53-.11.71-.29l2.48-2.48c.18-.18.29-.43.29-.71s-.11-.53-.29-.71C20.66 8.78 16.54 7 12 7z\"/>";

        /// <summary>
        /// Defaults to a new ActiveCall, so rendering before a parent supplies the parameter reads
        /// empty fields instead of throwing on null. Its Id is the key for every service call, and
        /// its DisplayName decides which name layout is rendered.
        /// </summary>
        [Parameter]
        public Account.Domain.Models.Calls.ActiveCall CallInfo { get; set; } = new();
        /// <summary>
        /// May be null. It is passed straight to AvatarCoin alongside DisplayName.
        /// </summary>
        [Parameter]
        public string? CallerImage { get; set; }
        [Inject]
        public IWebSipService WebSipService { get; set; } = null!;
        [Inject]
        private ToastUtil Toast { get; set; } = null!;

        /// <summary>
        /// Answers the call identified by CallInfo.Id. The catch keeps a failing service call from
        /// reaching the renderer as an unhandled event-handler exception. The user gets a toast
        /// instead.
        /// </summary>
        private async Task Accept()
        {
            try
            {
                await WebSipService.Answer(CallInfo.Id);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex, "Error in answer the SIP call");
            }
        }

        /// <summary>
        /// Delegates to a single HangUpAndAnswer service call with the incoming Id rather than a
        /// hang-up followed by an Answer. Which call is ended is left to the service.
        /// </summary>
        private async Task EndAndAccept()
        {
            try
            {
                await WebSipService.HangUpAndAnswer(CallInfo.Id);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex, "Error in HangUp And Answer the SIP call");
            }
        }

        /// <summary>
        /// Rejects the incoming call by Id, with the same catch-toast-log handling as Accept.
        /// </summary>
        private async Task DeclineCall()
        {
            try
            {
                await WebSipService.Reject(CallInfo.Id);
            }
            catch (Exception ex)
            {
                DisplayErrorMessage(ex, "Error in rejecting the SIP call");
            }
        }
        /// <summary>
        /// The user always sees the same generic resource texts, whichever action failed. The
        /// errorMessage argument only goes to the log, which is the only place the handlers can be
        /// told apart.
        /// </summary>
        private void DisplayErrorMessage(Exception e, string errorMessage)
        {
            Toast.ShowError(BrideMex.Web.Infrastructure.Resources.UnknownErrorResource.SomethingIsWrong, BrideMex.Web.Infrastructure.Resources.UnknownErrorResource.WeWereUnableToConnect, BrideMex.Web.Infrastructure.Resources.UnknownErrorResource.Close, "", null);
            Logger.LogError(e, errorMessage);
        }
        /// <summary>
        /// Injected like the other services, so it is set before any handler can run. Its position
        /// after the methods does not affect injection.
        /// </summary>
        [Inject]
        private ILogger<IncomingCallToHoldCall> Logger { get; set; } = null!;

        /// <summary>
        /// The sequence numbers 0 to 80 are hard-coded and must stay unique and unchanged across
        /// renders. Blazor's diff matches frames by these numbers, so renumbering or reusing one
        /// makes it patch the wrong nodes.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "incoming-call-to-call");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "px-4 py-2");
            builder.OpenComponent<MudText>(4);
            builder.AddComponentParameter(5, "Class", "color-neutral--500 typo__400--12 incoming-call-to-call__status");
            // The fragment lambda runs when MudText renders its child content, so it reads the
            // resource value at that time.
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(7, IncomingCallToCallResource.IncomingCall)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<MudDivider>(8);
            builder.AddComponentParameter(9, "Class", "incoming-call-to-call__divider");
            builder.CloseComponent();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "d-flex flex-column pa-4 gap-4");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "incoming-call-to-call__avatar-container");
            builder.OpenComponent<AvatarCoin>(14);
            builder.AddComponentParameter(15, "Name", CallInfo.DisplayName);
            builder.AddComponentParameter(16, "Image", CallerImage);
            builder.AddComponentParameter(17, "Size", (AvatarSize?)AvatarSize.Small);
            builder.CloseComponent();

            builder.OpenElement(18, "div");
            // Both branches open frames under the same parent div but use disjoint sequence ranges
            // (19–26 and 27–30). Switching branches therefore replaces the text components rather
            // than reusing them.
            if (CallInfo.DisplayName != null)
            {
                builder.OpenComponent<MudText>(19);
                builder.AddComponentParameter(20, "Class", "color-base--white incoming-call-to-call__name ml-3");
                // With a display name, the name line shows DisplayName passed through
                // MakeShortFromBegin with 22, and the second line shows User. For example, a
                // DisplayName of "Ana" gives "Ana" over the user value.
                builder.AddAttribute(21, "ChildContent", (RenderFragment)(content => content.AddContent(22, CallInfo.DisplayName.MakeShortFromBegin(22))));
                builder.CloseComponent();
                builder.OpenComponent<MudText>(23);
                builder.AddComponentParameter(24, "Class", "color-neutral--400 typo__400--12 ml-3");
                builder.AddAttribute(25, "ChildContent", (RenderFragment)(content => content.AddContent(26, CallInfo.User)));
                builder.CloseComponent();
            }
            else
            {
                // Without a display name, User takes the name line's styling and no second line is
                // rendered.
                builder.OpenComponent<MudText>(27);
                builder.AddComponentParameter(28, "Class", "color-base--white incoming-call-to-call__name ml-3");
                builder.AddAttribute(29, "ChildContent", (RenderFragment)(content => content.AddContent(30, CallInfo.User)));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "incoming-call-to-call__buttons-container");

            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "incoming-call-to-call__answer-container");
            builder.OpenComponent<MudIconButton>(35);
            builder.AddComponentParameter(36, "Size", Size.Medium);
            builder.AddComponentParameter(37, "Class", "incoming-call-to-call__answer-btn");
            builder.AddComponentParameter(38, "Color", Color.Success);
            builder.AddComponentParameter(39, "Variant", Variant.Filled);
            builder.AddComponentParameter(40, "Icon", CallIcon);
            builder.AddComponentParameter(41, "aria-label", "call");
            // Creating the callback with this as receiver lets ComponentBase re-render this
            // component after Accept's task completes, including after the error path.
            builder.AddComponentParameter(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Accept));
            builder.CloseComponent();
            builder.OpenComponent<MudText>(43);
            builder.AddComponentParameter(44, "Class", "incoming-call-to-call__answer-text answer color-base--white");
            builder.AddAttribute(45, "ChildContent", (RenderFragment)(content => content.AddContent(46, IncomingCallResource.Answer)));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(47, "div");
            builder.AddAttribute(48, "class", "incoming-call-to-call__answer-container");
            // The combined action is a plain div with an onclick attribute, not a MudIconButton.
            // Clicking either inner icon bubbles up to this one handler.
            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "incoming-call-to-call__double-btn-container");
            // Bound to the container, so both the decline icon and the answer icon inside trigger
            // EndAndAccept.
            builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EndAndAccept));
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "incoming-call-to-call__double-btn-decline");
            builder.OpenComponent<MudIcon>(54);
            builder.AddComponentParameter(55, "Size", Size.Small);
            builder.AddComponentParameter(56, "Icon", CallEndIcon);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "incoming-call-to-call__double-btn-answer");
            builder.OpenComponent<MudIcon>(59);
            builder.AddComponentParameter(60, "Size", Size.Small);
            builder.AddComponentParameter(61, "Color", Color.Info);
            builder.AddComponentParameter(62, "Icon", CallIcon);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenComponent<MudText>(63);
            builder.AddComponentParameter(64, "Class", "incoming-call-to-call__answer-text end-accept color-base--white");
            builder.AddAttribute(65, "ChildContent", (RenderFragment)(content => content.AddContent(66, IncomingCallToCallResource.EndAndAccept)));
            builder.CloseComponent();
            builder.CloseElement();

            // Decline reuses the end icon in an error-coloured filled button bound to DeclineCall.
            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "incoming-call-to-call__decline-container");
            builder.OpenComponent<MudIconButton>(69);
            builder.AddComponentParameter(70, "Size", Size.Medium);
            builder.AddComponentParameter(71, "Class", "incoming-call-to-call__decline-btn");
            builder.AddComponentParameter(72, "Color", Color.Error);
            builder.AddComponentParameter(73, "Variant", Variant.Filled);
            builder.AddComponentParameter(74, "Icon", CallEndIcon);
            builder.AddComponentParameter(75, "aria-label", "call");
            builder.AddComponentParameter(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DeclineCall));
            builder.CloseComponent();
            builder.OpenComponent<MudText>(77);
            builder.AddComponentParameter(78, "Class", "incoming-call-to-call__decline-text color-base--white");
            builder.AddAttribute(79, "ChildContent", (RenderFragment)(content => content.AddContent(80, IncomingCallToCallResource.Decline)));
            builder.CloseComponent();
            builder.CloseElement();

            // These three closes end the buttons container, the padded column and the outer root
            // div. They must match the opens at 124, 91 and 76 for the frame tree to be well
            // formed.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
