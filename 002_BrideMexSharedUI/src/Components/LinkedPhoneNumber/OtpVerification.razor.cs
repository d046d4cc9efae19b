/*
 * Renders a step where the user types a one-time code sent to OtpReceiver, checks it through a
 * parent-supplied delegate, and can ask for a new code or open a chat. The parent supplies the
 * code, the try counters and both request delegates; the component keeps a countdown, the last
 * error and the attempt counts parsed from a failed verification. A System.Timers.Timer subtracts
 * one second from _remainingTime on each tick, starting from OtpTryLimitTime and restarting from
 * Ttl seconds after a successful new request. The render tree is built by hand, and OtpUtil
 * combines the counters and the countdown to decide which of the three buttons appear.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.LinkedPhoneNumber;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.LinkedPhoneNumber
{
    public class OtpVerification : ComponentBase, IDisposable
    {
        /// <summary>
        /// Inline SVG path markup passed to MudIconButton as its Icon value for the back button in
        /// the header.
        /// </summary>
        private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

        /// <summary>
        /// Full SVG element passed as the chat button's StartIcon.
        /// </summary>
        private const string ChatIcon = "<svg style=\"width:32px;height:32px\" viewBox=\"0 0 32 32\">\n    <path d=\"M3.58984 20.2066V4.51275C3.58984 4.17855 3.70288 3.89842 3.92894 3.67235C4.15501 3.44628 4.43514 3.33325 4.76934 3.33325H21.3847C21.7189 3.33325 21.999 3.44628 22.225 3.67235C22.4511 3.89842 22.5641 4.17855 22.5641 4.51275V15.7948C22.5641 16.1289 22.4511 16.4091 22.225 16.6351C21.999 16.8612 21.7189 16.9742 21.3847 16.9742H8.30774L4.63344 20.6486C4.42831 20.8537 4.2031 20.9028 3.95781 20.796C3.7125 20.6891 3.58984 20.4927 3.58984 20.2066ZM9.48724 22.8203C9.15304 22.8203 8.87291 22.7073 8.64684 22.4812C8.42078 22.2552 8.30774 21.975 8.30774 21.6409V19.6409H24.8077L25.2308 20.064V7.99989H27.2307C27.5649 7.99989 27.8451 8.11292 28.0711 8.33899C28.2972 8.56505 28.4102 8.84517 28.4102 9.17935V26.0538C28.4102 26.3392 28.2876 26.5352 28.0423 26.6421C27.797 26.7489 27.5718 26.6998 27.3666 26.4946L23.6923 22.8203H9.48724ZM20.5642 5.33322H5.58981V15.8974L6.51294 14.9743H20.5642V5.33322Z\"/>\n    </svg>";

        [Parameter]
        public string OtpReceiver { get; set; } = string.Empty;

        /// <summary>
        /// Bound two-way with the text field through ValueChanged, so it holds the masked text with
        /// spaces until submission strips them.
        /// </summary>
        [Parameter]
        public string OtpCode { get; set; } = string.Empty;

        /// <summary>
        /// Only read by OtpUtil.IsValid; the input mask in BuildContent has a fixed six digit slots
        /// whatever this value is.
        /// </summary>
        [Parameter]
        public int OtpLength { get; set; } = 6;

        [Parameter]
        public EventCallback<Account.Domain.Enums.LinkedPhoneNumberMode> BackAction { get; set; }

        /// <summary>
        /// Called with the entered digits; its ApiResponseBase result drives the success callback
        /// or the error display and attempt counts.
        /// </summary>
        [Parameter]
        public Func<string, Task<ApiResponseBase<OtpResponse>>> VerifyOtpCodeAsync { get; set; } = default!;

        /// <summary>
        /// Called with OtpReceiver when the user asks for a fresh code; only Success is read from
        /// the result.
        /// </summary>
        [Parameter]
        public Func<string, Task<ApiResponseBase<Account.Application.Dto.Authentication.OtpResultDto>>> NewOtpRequestAsync { get; set; } = default!;

        [Parameter]
        public EventCallback SuccessAction { get; set; }

        [Parameter]
        public EventCallback OpenChat { get; set; }

        /// <summary>
        /// Requests made so far against OtpTryLimit; both are shown as "count out of limit" and
        /// passed to OtpUtil to pick the buttons.
        /// </summary>
        [Parameter]
        public int OtpTryCount { get; set; }

        [Parameter]
        public int OtpTryLimit { get; set; }

        /// <summary>
        /// Starting value of the countdown when the component first initializes.
        /// </summary>
        [Parameter]
        public TimeSpan OtpTryLimitTime { get; set; } = TimeSpan.Zero;
        /// <summary>
        /// Countdown length in seconds after a new code is issued; the default 300 shows as
        /// "(05:00)".
        /// </summary>
        [Parameter]
        public int Ttl { get; set; } = 300;

        /// <summary>
        /// Filled from the "maximumFailedAttempts" error value after a failed verification; 0 until
        /// a server reply sets it and again after a new code.
        /// </summary>
        private int _maxFailedAttempts;
        /// <summary>
        /// Filled from the "remainingAttempts" error value; set to 0 when a failed reply has no
        /// values at all.
        /// </summary>
        private int _remainingAttempts;
        /// <summary>
        /// Countdown that the timer ticks down and the content shows as minutes and seconds.
        /// </summary>
        private TimeSpan _remainingTime;

        private bool HasMessage { get; set; }
        private bool IsSubmitting { get; set; }
        private bool IsNewRequestSubmitting { get; set; }

        /// <summary>
        /// Last verification reply; starts as an empty instance so it is never null before the
        /// first submit.
        /// </summary>
        private ApiResponseBase<OtpResponse> _response = new();

        /// <summary>
        /// One-second interval; ticks run on a thread-pool thread, not the renderer's.
        /// </summary>
        private System.Timers.Timer Timer { get; set; } = new(1000);

        /// <summary>
        /// Releases the countdown, so it stops once the step is gone.
        /// </summary>
        public void Dispose() => Timer.Dispose();

        /// <summary>
        /// Error shown by AlertMessage; replaced on each verification reply, on countdown end and
        /// on a new code.
        /// </summary>
        private Error Error { get; set; } = new();

        protected override void OnInitialized()
        {
            // Copies the parameter so later ticks change only the component's own countdown.
            _remainingTime = OtpTryLimitTime;
            Timer.Elapsed += OnTimerElapsed;
            Timer.AutoReset = true;
            // Enabling starts the ticking at once, so the countdown runs from the first render.
            Timer.Enabled = true;
        }

        protected bool IsValidOtp()
        {
            // OtpUtil.IsValid decides from the code, its expected length, the try counters and the
            // countdown; the submit button is disabled whenever it returns false.
            return OtpUtil.IsValid(OtpCode, OtpLength, OtpTryCount, OtpTryLimit, _remainingTime);
        }

        protected void OnBackButtonClicked()
        {
            // Clears the message flag before the parent switches the step back to
            // LinkedPhoneNumberMode.Begin.
            HasMessage = false;

            // The callback task is discarded, so the method returns before the parent handles it.
            _ = BackAction.InvokeAsync(Account.Domain.Enums.LinkedPhoneNumberMode.Begin);
        }

        protected async Task OnSubmitButtonClicked()
        {
            // Disables the submit button and shows its spinner while the reply is awaited; on
            // success it is never reset, so the button stays disabled while SuccessAction runs.
            IsSubmitting = true;
            // The input mask puts spaces between digits ("1 2 3 4 5 6"), so they are removed to
            // send "123456".
            _response = await VerifyOtpCodeAsync.Invoke(OtpCode.Replace(" ", string.Empty));
            Error = _response.Error;
            if (_response.Success)
            {
                await SuccessAction.InvokeAsync();
            }
            else
            {
                // After a failure the field is emptied, so IsValidOtp fails and submit stays
                // disabled until a new code is typed.
                OtpCode = string.Empty;
                IsSubmitting = false;
                HasMessage = true;
                // Without error values there is no count to read, so remaining attempts drop to 0
                // and the max count keeps its earlier value.
                if (_response.Error.Values == null)
                {
                    _remainingAttempts = 0;
                    return;
                }

                // int.Parse throws FormatException if the value is not an integer.
                if (_response.Error.Values.TryGetValue("maximumFailedAttempts", out string? maximumFailedAttempts))
                {
                    _maxFailedAttempts = int.Parse(maximumFailedAttempts);
                }

                if (_response.Error.Values.TryGetValue("remainingAttempts", out string? remainingAttempts))
                {
                    _remainingAttempts = int.Parse(remainingAttempts);
                }
                // Example: maximumFailedAttempts "3" and remainingAttempts "1" replace the server
                // message with the final-try text; with a max of 0 the server message stays.
                if (_remainingAttempts == 1 && _maxFailedAttempts > 0)
                {
                    Error.Message = LinkedPhoneNumberResource.FinalOtpTryMessage;
                }
            }
        }

        protected async Task OnNewRequestButtonClicked()
        {
            // The countdown is paused during the request; if the request fails it stays stopped.
            Timer.Stop();
            IsNewRequestSubmitting = true;
            var response = await NewOtpRequestAsync(OtpReceiver);
            IsNewRequestSubmitting = false;

            // On failure the countdown, counts and error are left as they were, with the timer
            // still stopped.
            if (!response.Success)
            {
                return;
            }

            // Restarts the countdown from Ttl, for example 300 seconds giving "(05:00)".
            _remainingTime = TimeSpan.FromSeconds(Ttl);

            // Builds a new timer and clears the message, error and attempt counts, so the buttons
            // chosen from them go back to their starting state.
            SetInitialValues();

            // Acts on the new timer from SetInitialValues, which is already enabled there.
            Timer.Start();
            // Rerenders at once so the new countdown and cleared error show.
            StateHasChanged();
            return;
        }
        
        protected async Task OnOpenChatButtonClicked()
        {
            await OpenChat.InvokeAsync();
        }

        private void OnTimerElapsed(object? sender, System.Timers.ElapsedEventArgs e)
        {
            // Counts down one second per tick from the remaining time. Because the
            // stop check is at or below zero, a value that starts at zero ends up at -1 second
            // after one tick.
            _remainingTime = _remainingTime.Subtract(TimeSpan.FromSeconds(1));
            // Stopping at zero or below freezes the display there and clears the error shown
            // beside the input.
            if(_remainingTime.TotalSeconds <= 0)
            {
                Timer.Stop();
                Error = new Error();
            }

            // The tick runs off the renderer's thread, so the rerender is passed to InvokeAsync
            // instead of calling StateHasChanged directly.
            _ = InvokeAsync(StateHasChanged);
        }

        private void SetInitialValues()
        {
            // A new instance needs the Elapsed handler attached again, or the countdown would not
            // move.
            Timer = new(1000);
            Timer.Elapsed += OnTimerElapsed;
            Timer.AutoReset = true;
            Timer.Enabled = true;
            HasMessage = false;
            Error = new();
            _remainingAttempts = 0;
            _maxFailedAttempts = 0;
        }

        /// <summary>
        /// Sequence numbers are fixed per source position so the renderer can match old and new
        /// trees; header and content use separate ranges (7–20, 25–104) so they stay distinct.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Class", "pa-4 rounded-12");
            builder.AddAttribute(2, "Elevation", 0);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<MudCardHeader>(4);
                cardBuilder.AddAttribute(5, "Class", "pa-2");
                // Method group converted to RenderFragment, so BuildHeader reads current state at
                // each render.
                cardBuilder.AddAttribute(6, "CardHeaderContent", (RenderFragment)BuildHeader);
                cardBuilder.CloseComponent();

                cardBuilder.OpenComponent<MudCardContent>(22);
                cardBuilder.AddAttribute(23, "Class", "pa-2");
                cardBuilder.AddAttribute(24, "ChildContent", (RenderFragment)BuildContent);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(7);
            builder.AddAttribute(8, "Class", "typo__400--20 color-neutral--500 otp-verification__title");
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenComponent<MudIconButton>(10);
                titleBuilder.AddAttribute(11, "Icon", BackIcon);
                titleBuilder.AddAttribute(12, "Class", "color-neutral--800 mr-3 otp-verification__button--back");
                // Wired through EventCallback.Factory with this as receiver, so a click also
                // rerenders this component.
                titleBuilder.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackButtonClicked));
                titleBuilder.AddAttribute(14, "Size", Size.Small);
                titleBuilder.CloseComponent();

                // Title text followed by the receiver in its own span, so the receiver can be
                // styled apart.
                titleBuilder.AddContent(16, SignupResource.OtpVerificationTitle);

                titleBuilder.OpenElement(18, "span");
                titleBuilder.AddAttribute(19, "Class", "typo__400--20  color-neutral--800 ml-1 otp-verification__receiver");
                titleBuilder.AddContent(20, OtpReceiver);
                titleBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }

        private void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTextField<string>>(25);
            builder.AddAttribute(26, "Margin", Margin.Dense);
            // In MudBlazor's PatternMask a '0' takes one digit, so the field accepts six digits
            // separated by spaces.
            builder.AddAttribute(27, "Mask", new PatternMask("0 0 0 0 0 0"));
            builder.AddAttribute(28, "InputMode", InputMode.numeric);
            builder.AddAttribute(29, "Placeholder", "-    -    -    -   -    -");
            builder.AddAttribute(30, "Class", "mt-6 mb-3 rounded-12 otp-verification__input");
            builder.AddAttribute(31, "Variant", Variant.Outlined);
            builder.AddAttribute(32, "Immediate", true);
            builder.AddAttribute(33, "Value", OtpCode);
            // Writes each change straight into OtpCode; with Immediate on this happens per
            // keystroke, so the submit button's enabled state follows typing.
            builder.AddAttribute(34, "ValueChanged", EventCallback.Factory.Create<string>(this, value => OtpCode = value));
            builder.CloseComponent();

            builder.OpenComponent<AlertMessage>(36);
            // The alert shows only while the current error has a non-zero code.
            builder.AddAttribute(37, "Show", Error.Code != 0);
            builder.AddAttribute(38, "Error", Error);
            builder.AddAttribute(39, "Class", "linked-phones");
            builder.CloseComponent();

            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "mb-6");

            builder.OpenElement(43, "span");
            builder.AddAttribute(44, "class", "typo__400--14 color-neutral--500");
            builder.AddContent(45, LinkedPhoneNumberResource.YouHaveRequested);
            builder.CloseElement();

            builder.OpenElement(47, "strong");
            builder.OpenElement(48, "span");
            builder.AddAttribute(49, "class", "typo__400--14 color-neutral--800 linked-numbers__span");
            // Shows the parent's request count against its limit, for example " 2 out of 5 " with
            // the resource text for "out of".
            builder.AddContent(50, $" {OtpTryCount} {LinkedPhoneNumberResource.OutOf} {OtpTryLimit} ");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(52, "span");
            builder.AddAttribute(53, "class", "typo__400--14 color-neutral--500");
            builder.AddContent(54, LinkedPhoneNumberResource.SendSMSWithin24Hours);
            builder.CloseElement();

            builder.OpenElement(56, "strong");
            builder.OpenElement(57, "span");
            builder.AddAttribute(58, "class", "typo__400--14 color-neutral--800");
            // The escaped colon is needed in a custom TimeSpan format; 90 seconds shows as "
            // (01:30)".
            builder.AddContent(59, $" ({_remainingTime:mm\\:ss})");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // The new-code button shows when OtpUtil reports a last try from the counters or a
            // stopped timer from the countdown.
            if (OtpUtil.IsLastOtpTry(_remainingAttempts, _maxFailedAttempts, OtpTryCount, OtpTryLimit) || OtpUtil.IsTimerStop(_remainingTime))
            {
                builder.OpenComponent<MudButton>(60);
                builder.AddAttribute(61, "Variant", Variant.Outlined);
                builder.AddAttribute(62, "Color", Color.Warning);
                builder.AddAttribute(63, "FullWidth", true);
                builder.AddAttribute(64, "DropShadow", false);
                builder.AddAttribute(65, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnNewRequestButtonClicked));
                builder.AddAttribute(66, "Class", "platform-btn mb-2 otp-verification__button--new-request rounded-lg d-flex align-center");
                builder.AddAttribute(67, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    // Spinner appears only while NewOtpRequestAsync is awaited.
                    if (IsNewRequestSubmitting)
                    {
                        buttonBuilder.OpenComponent<MudProgressCircular>(68);
                        buttonBuilder.AddAttribute(69, "Color", Color.Default);
                        buttonBuilder.AddAttribute(70, "Indeterminate", true);
                        buttonBuilder.AddAttribute(71, "Size", Size.Small);
                        buttonBuilder.AddAttribute(72, "Class", "otp-verification__submit-spinner pr-2");
                        buttonBuilder.CloseComponent();
                    }

                    buttonBuilder.OpenComponent<MudText>(73);
                    buttonBuilder.AddAttribute(74, "ChildContent", (RenderFragment)(textBuilder =>
                        textBuilder.AddContent(75, LinkedPhoneNumberResource.RequestNewOtp)));
                    buttonBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }

            // When OtpUtil reports the last request of the day, a chat button is shown instead of
            // submitting.
            if (OtpUtil.IsLastRequestOtpOnDay(_remainingAttempts, _maxFailedAttempts, OtpTryCount, OtpTryLimit))
            {
                builder.OpenComponent<MudButton>(76);
                builder.AddAttribute(77, "Variant", Variant.Outlined);
                builder.AddAttribute(78, "Color", Color.Warning);
                builder.AddAttribute(79, "FullWidth", true);
                builder.AddAttribute(80, "DropShadow", false);
                builder.AddAttribute(81, "StartIcon", ChatIcon);
                builder.AddAttribute(82, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOpenChatButtonClicked));
                builder.AddAttribute(83, "Class", "platform-btn mb-2 otp-verification__button--call-service rounded-lg");
                builder.AddAttribute(84, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.OpenComponent<MudText>(85);
                    buttonBuilder.AddAttribute(86, "ChildContent", (RenderFragment)(textBuilder =>
                        textBuilder.AddContent(87, LinkedPhoneNumberResource.ChatWithCustomerService)));
                    buttonBuilder.CloseComponent();
                }));
                builder.CloseComponent();
                // Returning here leaves out the submit button, so in this case only the warning
                // buttons render.
                return;
            }

            builder.OpenComponent<MudButton>(88);
            builder.AddAttribute(89, "Variant", Variant.Filled);
            builder.AddAttribute(90, "Color", Color.Primary);
            builder.AddAttribute(91, "FullWidth", true);
            builder.AddAttribute(92, "DropShadow", false);
            // Disabled while the code fails OtpUtil.IsValid or a submission is in progress.
            builder.AddAttribute(93, "Disabled", !IsValidOtp() || IsSubmitting);
            builder.AddAttribute(94, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSubmitButtonClicked));
            builder.AddAttribute(95, "Class", "platform-btn otp-verification__button--submit rounded-lg d-flex align-center");
            builder.AddAttribute(96, "ChildContent", (RenderFragment)(buttonBuilder =>
            {
                if (IsSubmitting)
                {
                    buttonBuilder.OpenComponent<MudProgressCircular>(97);
                    buttonBuilder.AddAttribute(98, "Color", Color.Default);
                    buttonBuilder.AddAttribute(99, "Size", Size.Small);
                    buttonBuilder.AddAttribute(100, "Indeterminate", true);
                    buttonBuilder.AddAttribute(101, "Class", "otp-verification__submit-spinner pr-2");
                    buttonBuilder.CloseComponent();
                }

                buttonBuilder.OpenComponent<MudText>(102);
                buttonBuilder.AddAttribute(103, "ChildContent", (RenderFragment)(textBuilder =>
                    textBuilder.AddContent(104, LinkedPhoneNumberResource.Submit)));
                buttonBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
