/*
 * Runs a sign-up step where the user types a one-time code sent to an email address, checks it
 * through a caller-supplied delegate, and shows a countdown as mm:ss. OnInitialized seeds the
 * countdown from OtpTryLimitTime and starts a one-second timer through SetInitialValues. Each tick
 * shortens _remainingTime and asks for a re-render. BuildRenderTree draws a card whose buttons
 * depend on the attempt counters and the countdown, so the submit, new-code and chat paths all
 * feed back into rendering through shared fields. Submitting either logs an existing user in or
 * records the server's attempt counts, and requesting a new code resets the countdown to Ttl.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using System;
using System.Threading.Tasks;
using System.Timers;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.SignUp
{
    public class EmailOtpVerification : ComponentBase, IDisposable
    {
        #region Parameters

        /// <summary>
        /// Raised by the back button with SignUpType.AddPhone as the step to return to.
        /// </summary>
        [Parameter]
        public EventCallback<SignUpType> BackAction { get; set; }

        /// <summary>
        /// Verifies the entered code. It receives the code with the mask's spaces removed and
        /// returns the server's result, including token fields and whether the user is new.
        /// </summary>
        [Parameter]
        public Func<string, Task<ApiResponseBase<VerifyEmailOtpDto>>> OnVerifyEmailOtp { get; set; }

        /// <summary>
        /// Sends a fresh code to OtpReceiver; only a successful response resets the countdown and
        /// the counters.
        /// </summary>
        [Parameter]
        public Func<string, Task<ApiResponseBase<OtpResultDto>>> NewOtpRequestAsync { get; set; }

        /// <summary>
        /// Raised after a successful verification with the response's NewUser flag as its argument,
        /// after login for existing users.
        /// </summary>
        [Parameter]
        public EventCallback SuccessAction { get; set; }

        [Parameter]
        public EventCallback OpenChat { get; set; }

        [Parameter]
        public string OtpReceiver { get; set; } = string.Empty;

        /// <summary>
        /// Bound two-way to the masked text field, so it holds the spaced form such as "1 2 3 4 5
        /// 6" until submission strips the spaces.
        /// </summary>
        [Parameter]
        public string OtpCode { get; set; } = string.Empty;

        /// <summary>
        /// Passed to the validity check only; the input mask itself is fixed at six digits.
        /// </summary>
        [Parameter]
        public int OtpLength { get; set; } = 6;

        /// <summary>
        /// Shown to the user as "count out of limit" and fed, together with OtpTryLimit, to the
        /// OtpUtil checks that pick which buttons appear.
        /// </summary>
        [Parameter]
        public int OtpTryCount { get; set; }

        [Parameter]
        public int OtpTryLimit { get; set; }

        /// <summary>
        /// Starting value of the countdown when the component first initializes; later code
        /// requests use Ttl instead.
        /// </summary>
        [Parameter]
        public TimeSpan OtpTryLimitTime { get; set; } = TimeSpan.Zero;

        /// <summary>
        /// Countdown length in seconds after a successful new-code request; 300 renders as
        /// "(05:00)".
        /// </summary>
        [Parameter]
        public int Ttl { get; set; } = 300;

        #endregion

        #region Injections

        [Inject]
        private IAuthenticationService AuthenticationService { get; set; }

        [Inject]
        private NavigationManager NavManager { get; set; }

        [Inject]
        private ILogger<EmailOtpVerification> Logger { get; set; }

        #endregion

        #region Properties

        private const string BackIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

        private const string ChatIcon = "<svg style=\"width:32px;height:32px\" viewBox=\"0 0 32 32\">\n    <path d=\"M3.58984 20.2066V4.51275C3.58984 4.17855 3.70288 3.89842 3.92894 3.67235C4.15501 3.44628 4.43514 3.33325 4.76934 3.33325H21.3847C21.7189 3.33325 21.999 3.44628 22.225 3.67235C22.4511 3.89842 22.5641 4.17855 22.5641 4.51275V15.7948C22.5641 16.1289 22.4511 16.4091 22.225 16.6351C21.999 16.8612 21.7189 16.9742 21.3847 16.9742H8.30774L4.63344 20.6486C4.42831 20.8537 4.2031 20.9028 3.95781 20.796C3.7125 20.6891 3.58984 20.4927 3.58984 20.2066ZM9.48724 22.8203C9.15304 22.8203 8.87291 22.7073 8.64684 22.4812C8.42078 22.2552 8.30774 21.975 8.30774 21.6409V19.6409H24.8077L25.2308 20.064V7.99989H27.2307C27.5649 7.99989 27.8451 8.11292 28.0711 8.33899C28.2972 8.56505 28.4102 8.84517 28.4102 9.17935V26.0538C28.4102 26.3392 28.2876 26.5352 28.0423 26.6421C27.797 26.7489 27.5718 26.6998 27.3666 26.4946L23.6923 22.8203H9.48724ZM20.5642 5.33322H5.58981V15.8974L6.51294 14.9743H20.5642V5.33322Z\"/>\n    </svg>";

        /// <summary>
        /// Last verification result; its Error object is the same instance that the alert displays.
        /// </summary>
        private ApiResponseBase<VerifyEmailOtpDto> _response = new ApiResponseBase<VerifyEmailOtpDto>();
        /// <summary>
        /// Both counters are filled from the failure response's Values dictionary and set back to
        /// zero by SetInitialValues; the render conditions and the final-try message read them.
        /// </summary>
        private int _maxFailedAttempts;
        private int _remainingAttempts;
        private bool HasMessage { get; set; }
        private bool IsSubmitting { get; set; }
        private bool IsNewRequestSubmitting { get; set; }
        /// <summary>
        /// Ticks once per second; SetInitialValues replaces this instance with a new one that
        /// carries the tick handler.
        /// </summary>
        private System.Timers.Timer Timer { get; set; } = new(1000);

        /// <summary>
        /// Releases the countdown, so it stops once the step is gone.
        /// </summary>
        public void Dispose() => Timer.Dispose();

        /// <summary>
        /// Shown through AlertMessage only while its Code is non-zero.
        /// </summary>
        private Error Error { get; set; } = new Error();
        /// <summary>
        /// Shrinks by one second per tick. It decides when the new-code button shows and is also
        /// part of the validity check.
        /// </summary>
        private TimeSpan _remainingTime;

        #endregion

        #region Cycle Methods

        /// <summary>
        /// The countdown must be seeded before SetInitialValues enables the timer, or the first
        /// tick would start from zero and stop at once.
        /// </summary>
        protected override void OnInitialized()
        {
            _remainingTime = OtpTryLimitTime;
            SetInitialValues();
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Builds the markup by hand. The integer sequence numbers are fixed per call site so
        /// Blazor's diffing can match elements between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Elevation", 0);
            builder.AddAttribute(2, "Class", "sign-up page-wrapper pa-6");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderCard);
            builder.CloseComponent();
        }

        private void RenderCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Class", "rounded-12");
            builder.AddAttribute(2, "Elevation", 0);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<MudCardHeader>(0);
                cardBuilder.AddAttribute(1, "Class", "pa-2");
                cardBuilder.AddAttribute(2, "CardHeaderContent", (RenderFragment)RenderHeader);
                cardBuilder.CloseComponent();

                cardBuilder.OpenComponent<MudCardContent>(3);
                cardBuilder.AddAttribute(4, "Class", "pa-2");
                cardBuilder.AddAttribute(5, "ChildContent", (RenderFragment)RenderContent);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Class", "d-flex flex-wrap typo__400--20 color-neutral--500 otp-verification__title");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenComponent<MudIconButton>(0);
                titleBuilder.AddAttribute(1, "Icon", BackIcon);
                titleBuilder.AddAttribute(2, "Class", "color-neutral--800 mr-3 otp-verification__button--back");
                titleBuilder.AddAttribute(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackButtonClicked));
                titleBuilder.AddAttribute(4, "Size", Size.Small);
                titleBuilder.CloseComponent();

                titleBuilder.AddContent(5, SignupResource.OtpVerificationTitle);

                titleBuilder.OpenElement(6, "span");
                titleBuilder.AddAttribute(7, "class", "typo__400--20  color-neutral--800 ml-1 otp-verification__receiver");
                titleBuilder.AddContent(8, OtpReceiver);
                titleBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Lays out the code input, the error alert, the request counter with the countdown, and
        /// then one of three button arrangements chosen from the attempt counters and the timer.
        /// </summary>
        private void RenderContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTextField<string>>(0);
            builder.AddAttribute(1, "Margin", Margin.Dense);
            builder.AddAttribute(2, "InputMode", InputMode.numeric);
            // The mask inserts a space between digits, which is why submission removes spaces
            // before verifying.
            builder.AddAttribute(3, "Mask", new PatternMask("0 0 0 0 0 0"));
            builder.AddAttribute(4, "Placeholder", "-    -    -    -    -    -");
            builder.AddAttribute(5, "Class", "mt-6 mb-3 rounded-12 otp-verification__input");
            builder.AddAttribute(6, "Variant", Variant.Outlined);
            builder.AddAttribute(7, "Immediate", true);
            builder.AddAttribute(8, "Value", OtpCode);
            // Writes straight into OtpCode. With Immediate on, the submit button's enabled state
            // follows each keystroke.
            builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value => OtpCode = value));
            builder.CloseComponent();

            builder.OpenComponent<AlertMessage>(10);
            builder.AddAttribute(11, "Error", Error);
            builder.AddAttribute(12, "Show", Error.Code != 0);
            builder.CloseComponent();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "mb-6");

            builder.OpenElement(15, "span");
            builder.AddAttribute(16, "class", "typo__400--14 color-neutral--500");
            builder.AddContent(17, SignupResource.YouHaveRequested);
            builder.CloseElement();

            builder.OpenElement(18, "strong");
            builder.OpenElement(19, "span");
            builder.AddAttribute(20, "class", "typo__400--14 color-neutral--800");
            builder.AddContent(21, $" {OtpTryCount} {SignupResource.OutOf} {OtpTryLimit} ");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(22, "span");
            builder.AddAttribute(23, "class", "typo__400--14 color-neutral--500");
            builder.AddContent(24, SignupResource.SendEmailWithin24Hours);
            builder.CloseElement();

            builder.OpenElement(25, "strong");
            builder.OpenElement(26, "span");
            builder.AddAttribute(27, "class", "typo__400--14 color-neutral--800");
            // The format mm\:ss shows only the minutes and seconds parts. 90 seconds renders as
            // "(01:30)", and 3,700 seconds shows "(01:40)" because the hour is dropped.
            builder.AddContent(28, $" ({_remainingTime:mm\\:ss})");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // The new-code button appears when OtpUtil reports the last try or a stopped timer,
            // and it is added on top of whatever follows.
            if (OtpUtil.IsLastOtpTry(_remainingAttempts, _maxFailedAttempts, OtpTryCount, OtpTryLimit) || OtpUtil.IsTimerStop(_remainingTime))
            {
                builder.OpenComponent<MudButton>(29);
                builder.AddAttribute(30, "Variant", Variant.Outlined);
                builder.AddAttribute(31, "Color", Color.Warning);
                builder.AddAttribute(32, "FullWidth", true);
                builder.AddAttribute(33, "DropShadow", false);
                builder.AddAttribute(34, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnNewRequestButtonClicked));
                builder.AddAttribute(35, "Class", "platform-btn mb-2 otp-verification__button--new-request rounded-lg");
                builder.AddAttribute(36, "ChildContent", (RenderFragment)(buttonBuilder => RenderButtonLabel(buttonBuilder, IsNewRequestSubmitting, SignupResource.RequestNewOtp)));
                builder.CloseComponent();
            }

            // When OtpUtil reports the day's last request, the chat button takes the place of the
            // submit button, because the early return skips it.
            if (OtpUtil.IsLastRequestOtpOnDay(_remainingAttempts, _maxFailedAttempts, OtpTryCount, OtpTryLimit))
            {
                builder.OpenComponent<MudButton>(37);
                builder.AddAttribute(38, "Variant", Variant.Outlined);
                builder.AddAttribute(39, "Color", Color.Warning);
                builder.AddAttribute(40, "FullWidth", true);
                builder.AddAttribute(41, "DropShadow", false);
                builder.AddAttribute(42, "StartIcon", ChatIcon);
                builder.AddAttribute(43, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOpenChatButtonClicked));
                builder.AddAttribute(44, "Class", "platform-btn mb-2 otp-verification__button--call-service rounded-lg");
                builder.AddAttribute(45, "ChildContent", (RenderFragment)(buttonBuilder => RenderButtonLabel(buttonBuilder, false, SignupResource.ChatWithCustomerService)));
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<MudButton>(46);
            builder.AddAttribute(47, "Variant", Variant.Filled);
            builder.AddAttribute(48, "Color", Color.Primary);
            builder.AddAttribute(49, "FullWidth", true);
            builder.AddAttribute(50, "DropShadow", false);
            // Disabled while a submission is in flight or while IsValidOtp rejects the code, the
            // counters or the remaining time.
            builder.AddAttribute(51, "Disabled", !IsValidOtp() || IsSubmitting);
            builder.AddAttribute(52, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSubmitButtonClicked));
            builder.AddAttribute(53, "Class", "platform-btn otp-verification__button--submit rounded-lg");
            builder.AddAttribute(54, "ChildContent", (RenderFragment)(buttonBuilder => RenderButtonLabel(buttonBuilder, IsSubmitting, SignupResource.Submit)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Puts an indeterminate spinner before the label while the matching action is running.
        /// </summary>
        private static void RenderButtonLabel(RenderTreeBuilder builder, bool showSpinner, string label)
        {
            if (showSpinner)
            {
                builder.OpenComponent<MudProgressCircular>(0);
                builder.AddAttribute(1, "Color", Color.Default);
                builder.AddAttribute(2, "Indeterminate", true);
                builder.AddAttribute(3, "Class", "otp-verification__submit-spinner pr-2");
                builder.CloseComponent();
            }

            builder.OpenComponent<MudText>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, label)));
            builder.CloseComponent();
        }

        #endregion

        #region Methods

        protected bool IsValidOtp() => OtpUtil.IsValid(OtpCode, OtpLength, OtpTryCount, OtpTryLimit, _remainingTime);

        /// <summary>
        /// The callback is not awaited, so the return to the AddPhone step does not hold up this
        /// handler.
        /// </summary>
        protected void OnBackButtonClicked()
        {
            HasMessage = false;
            BackAction.InvokeAsync(SignUpType.AddPhone);
        }

        /// <summary>
        /// IsSubmitting stays true on success, so the button stays disabled while SuccessAction
        /// moves the flow on; only the failure branch clears it.
        /// </summary>
        protected async Task OnSubmitButtonClicked()
        {
            IsSubmitting = true;

            // Strips the mask's separators: "1 2 3 4 5 6" is sent as "123456".
            _response = await OnVerifyEmailOtp(OtpCode.Replace(" ", string.Empty));
            Error = _response.Error;

            if (_response.Success)
            {
                // Only existing users are logged in here. Tokens missing from the response become
                // empty strings before AuthenticationService.Login is called.
                if (!_response.Data.NewUser)
                {
                    var responseToken = new ApiResponseBase<TokenResponse>
                    {
                        Success = true,
                        Data = new TokenResponse()
                        {
                            AccessToken = _response.Data.AccessToken ?? string.Empty,
                            RefreshToken = _response.Data.RefreshToken ?? string.Empty
                        }
                    };

                    await AuthenticationService.Login(responseToken.Data.AccessToken, responseToken.Data.RefreshToken);
                }

                await SuccessAction.InvokeAsync(_response.Data.NewUser);
            }
            else
            {
                // A failed attempt clears the typed code, which disables submit until a full code
                // is entered again.
                OtpCode = string.Empty;
                IsSubmitting = false;
                HasMessage = true;

                // Without Values, the remaining count resets to zero while the previously stored
                // maximum is kept.
                if (_response.Error.Values == null)
                {
                    _remainingAttempts = 0;
                    return;
                }

                // A missing key leaves the earlier value in place, and int.Parse throws if the
                // value present is not an integer.
                if(_response.Error.Values.TryGetValue("maximumFailedAttempts", out var maximumFailedAttempts))
                {
                    _maxFailedAttempts = int.Parse(maximumFailedAttempts);
                }

                if(_response.Error.Values.TryGetValue("remainingAttempts", out var remainingAttempts))
                {
                    _remainingAttempts = int.Parse(remainingAttempts);
                }

                // Error is the same object as _response.Error, so this replaces the server's
                // message in the alert. For example, 1 remaining of a maximum of 3 shows the
                // final-try text.
                if (_remainingAttempts == 1 && _maxFailedAttempts > 0)
                    Error.Message = SignupResource.FinalOtpTryMessage;
            }
        }

        protected async Task OnNewRequestButtonClicked()
        {
            // Stopping first keeps ticks from changing the countdown while the request is pending.
            // If the request fails, this timer stays stopped and the old time remains on screen.
            Timer.Stop();

            IsNewRequestSubmitting = true;

            var response = await NewOtpRequestAsync(OtpReceiver);

            IsNewRequestSubmitting = false;

            if (!response.Success)
                return;

            // The countdown is reset before SetInitialValues builds and enables a fresh timer that
            // clears the alert and counters. StateHasChanged then renders the restored time.
            _remainingTime = TimeSpan.FromSeconds(Ttl);

            SetInitialValues();

            Timer.Start();
            StateHasChanged();
        }

        protected async Task OnOpenChatButtonClicked()
        {
            await OpenChat.InvokeAsync();
        }

        /// <summary>
        /// Runs on a timer thread, so the re-render goes through InvokeAsync. Once the count
        /// reaches zero or below, the timer stops and the alert is replaced by a fresh Error, and
        /// the render logic can then offer a new code.
        /// </summary>
        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            _remainingTime = _remainingTime.Subtract(TimeSpan.FromSeconds(1));

            if (_remainingTime.TotalSeconds <= 0)
            {
                Timer.Stop();
                Error = new Error();
            }

            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Creates a new timer on each call, attaches the tick handler and enables it, so counting
        /// starts immediately. It also clears the alert and both attempt counters. Only the newest
        /// timer is held in Timer and released by Dispose.
        /// </summary>
        private void SetInitialValues()
        {
            Timer = new System.Timers.Timer(1000);
            Timer.Elapsed += OnTimerElapsed;
            Timer.AutoReset = true;
            Timer.Enabled = true;

            HasMessage = false;
            Error = new Error();
            _remainingAttempts = 0;
            _maxFailedAttempts = 0;
        }
        #endregion
    }
}
