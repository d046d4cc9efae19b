/*
 * Runs the phone sign-up step: the user types a one-time code sent by text message, submits it,
 * and can request a new code or open a chat. The parent supplies the receiver, the try counters
 * and two delegates, one that verifies the code together with a referral code read from platform
 * storage and one that asks for a new code. A once-per-second timer counts _remainingTime down and
 * re-renders through the component dispatcher. A failed verification copies attempt counts from
 * the error values into fields. Rendering passes those counters and the remaining time to OtpUtil
 * to decide which buttons appear.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.SignUp;

/// <summary>
/// Implements IDisposable so that Dispose can release the current countdown timer along with the
/// component.
/// </summary>
public class PhoneOtpVerification : ComponentBase, IDisposable
{
    #region Properties

    /// <summary>
    /// SVG path markup passed as the Icon of the back button in the header.
    /// </summary>
    private const string BackIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M20 11H7.83l5.59-5.59L12 4l-8 8 8 8 1.41-1.41L7.83 13H20v-2z\"/>";

    /// <summary>
    /// A complete SVG element passed as the StartIcon of the customer-service chat button.
    /// </summary>
    private const string ChatIcon =
        "<svg style=\"width:32px;height:32px\" viewBox=\"0 0 32 32\">\n    <path d=\"M3.58984 20.2066V4.51275C3.58984 4.17855 3.70288 3.89842 3.92894 3.67235C4.15501 3.44628 4.43514 3.33325 4.76934 3.33325H21.3847C21.7189 3.33325 21.999 3.44628 22.225 3.67235C22.4511 3.89842 22.5641 4.17855 22.5641 4.51275V15.7948C22.5641 16.1289 22.4511 16.4091 22.225 16.6351C21.999 16.8612 21.7189 16.9742 21.3847 16.9742H8.30774L4.63344 20.6486C4.42831 20.8537 4.2031 20.9028 3.95781 20.796C3.7125 20.6891 3.58984 20.4927 3.58984 20.2066ZM9.48724 22.8203C9.15304 22.8203 8.87291 22.7073 8.64684 22.4812C8.42078 22.2552 8.30774 21.975 8.30774 21.6409V19.6409H24.8077L25.2308 20.064V7.99989H27.2307C27.5649 7.99989 27.8451 8.11292 28.0711 8.33899C28.2972 8.56505 28.4102 8.84517 28.4102 9.17935V26.0538C28.4102 26.3392 28.2876 26.5352 28.0423 26.6421C27.797 26.7489 27.5718 26.6998 27.3666 26.4946L23.6923 22.8203H9.48724ZM20.5642 5.33322H5.58981V15.8974L6.51294 14.9743H20.5642V5.33322Z\"/>\n    </svg>";

    [Parameter] public string OtpReceiver { get; set; } = string.Empty;

    [Parameter] public string OtpCode { get; set; } = string.Empty;

    /// <summary>
    /// Passed to OtpUtil.IsValid as the expected code length; the input mask and placeholder below
    /// always lay out six digit slots, whatever this value is.
    /// </summary>
    [Parameter] public int OtpLength { get; set; } = 6;

    /// <summary>
    /// Rendered together with OtpTryLimit as "count out of limit" and passed to every OtpUtil check
    /// that decides which buttons are shown.
    /// </summary>
    [Parameter] public int OtpTryCount { get; set; }

    [Parameter] public int OtpTryLimit { get; set; }

    /// <summary>
    /// Read only in OnInitialized, where it seeds _remainingTime, so a later change to this
    /// parameter does not restart the countdown.
    /// </summary>
    [Parameter] public TimeSpan OtpTryLimitTime { get; set; } = TimeSpan.Zero;

    [Parameter] public EventCallback<SignUpType> BackAction { get; set; }

    /// <summary>
    /// Called with the typed code, with its spaces removed, and with the stored referral code; its
    /// result decides between logging in and showing an error.
    /// </summary>
    [Parameter]
    public Func<string, string, Task<Account.Domain.Models.ApiResponseModels.ApiResponseBase<Account.Application.Dto.Authentication.VerifyPhoneOtpDto>>>
        OnVerifyPhoneOtp { get; set; }

    /// <summary>
    /// Called with OtpReceiver when the user asks for a new code; only its Success flag is read.
    /// </summary>
    [Parameter]
    public Func<string, Task<Account.Domain.Models.ApiResponseModels.ApiResponseBase<Account.Application.Dto.Authentication.OtpResultDto>>>
        NewOtpRequestAsync { get; set; }

    [Parameter] public EventCallback SuccessAction { get; set; }

    [Parameter] public EventCallback OpenChat { get; set; }

    [Inject]
    private IAuthenticationService AuthenticationService { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IPlatformStorageService PlatformStorage { get; set; }

    /// <summary>
    /// Length in seconds of the countdown after a successful new-code request; with the default 300
    /// the display restarts at (05:00).
    /// </summary>
    [Parameter]
    public int Ttl { get; set; } = 300;

    /// <summary>
    /// The first one-second timer; SetInitialValues replaces it with a new instance, and Dispose
    /// releases whichever instance is current.
    /// </summary>
    private System.Timers.Timer Timer { get; set; } = new(1000);

    /// <summary>
    /// Releases the countdown, so it stops once the step is gone.
    /// </summary>
    public void Dispose() => Timer.Dispose();

    private bool HasMessage { get; set; } = false;

    private bool IsSubmitting { get; set; } = false;

    private bool IsNewRequestSubmitting { get; set; } = false;

    /// <summary>
    /// Holds the latest verification result; its Error and Values drive the alert and the attempt
    /// counters.
    /// </summary>
    private ApiResponseBase<Account.Application.Dto.Authentication.VerifyPhoneOtpDto> _response = new();

    private Error Error { get; set; } = new();

    /// <summary>
    /// Both counters come from the server error values after a failed submit and go back to 0 in
    /// SetInitialValues.
    /// </summary>
    private int _maxFailedAttempts;
    private int _remainingAttempts;

    /// <summary>
    /// Shrinks by one second per timer tick and is shown as mm:ss beside the request counter.
    /// </summary>
    private TimeSpan _remainingTime;

    #endregion

    #region Methods

    /// <summary>
    /// The countdown must be seeded before SetInitialValues enables the timer, otherwise the first
    /// tick would subtract from a zero TimeSpan.
    /// </summary>
    protected override void OnInitialized()
    {
        _remainingTime = OtpTryLimitTime;
        SetInitialValues();
    }

    /// <summary>
    /// The only gate on the submit button apart from IsSubmitting: OtpUtil checks the code against
    /// the length, the try counters and the remaining time.
    /// </summary>
    protected bool IsValidOtp()
    {
        return OtpUtil.IsValid(OtpCode, OtpLength, OtpTryCount, OtpTryLimit, _remainingTime);
    }

    /// <summary>
    /// Hides any message and hands SignUpType.Phone to the parent callback so that the parent can
    /// switch back to the phone step.
    /// </summary>
    protected void OnBackButtonClicked()
    {
        HasMessage = false;

        BackAction.InvokeAsync(SignUpType.Phone);
    }

    /// <summary>
    /// Verifies the code, logs in on success, and otherwise resets the form and records the attempt
    /// counts reported by the server.
    /// </summary>
    protected async Task OnSubmitButtonClicked()
    {
        IsSubmitting = true;
        // Reads the referral code from platform storage, with an empty string when none is stored.
        var referralCode = PlatformStorage.Get("ReferralCode", string.Empty);
        // The input mask puts spaces between digits, so "1 2 3 4 5 6" is sent as "123456".
        _response = await OnVerifyPhoneOtp.Invoke(OtpCode.Replace(" ", string.Empty), referralCode);
        Error = _response.Error;

        if (_response.Success)
        {
            // The token wrapper only regroups the two tokens from the verification data before
            // they are passed to Login.
            ApiResponseBase<Account.Domain.Models.ApiResponseModels.TokenResponse> tokenResponse = new()
            {
                Success = true,
                Data = new Account.Domain.Models.ApiResponseModels.TokenResponse
                {
                    AccessToken = _response.Data.AccessToken,
                    RefreshToken = _response.Data.RefreshToken
                }
            };

            // The login has to finish before SuccessAction tells the parent that the step is done.
            await AuthenticationService.Login(tokenResponse.Data.AccessToken, tokenResponse.Data.RefreshToken);

            await SuccessAction.InvokeAsync();

            // On success IsSubmitting is left true, so the submit button stays disabled and keeps
            // its spinner.
            return;
        }

        // After a failure the typed code is cleared and the button is enabled again, so the user
        // types the next code from scratch.
        OtpCode = string.Empty;
        IsSubmitting = false;
        HasMessage = true;
        // Without error values there are no counts to read, so only the remaining attempts drop to
        // 0 and the last-try message is not considered.
        if (_response.Error.Values == null)
        {
            _remainingAttempts = 0;
            return;
        }

        // int.Parse throws if the server sends a non-numeric value; if a key is missing, the field
        // keeps its value from an earlier attempt.
        if (_response.Error.Values.TryGetValue("maximumFailedAttempts", out var maxAttempts))
        {
            _maxFailedAttempts = int.Parse(maxAttempts);
        }

        if (_response.Error.Values.TryGetValue("remainingAttempts", out var remainingAttempts))
        {
            _remainingAttempts = int.Parse(remainingAttempts);
        }

        // Example: with remainingAttempts "1" and maximumFailedAttempts "5", the server message is
        // replaced by the final-try text.
        if (_remainingAttempts == 1 && _maxFailedAttempts > 0)
        {
            Error.Message = SignupResource.FinalOtpTryMessage;
        }
    }

    /// <summary>
    /// Asks for a fresh code and, only on success, restarts the countdown at Ttl with all error and
    /// attempt state cleared.
    /// </summary>
    protected async Task OnNewRequestButtonClicked()
    {
        // Stopping first means no tick changes _remainingTime while the request is pending; on
        // failure the timer stays stopped and the old time remains on screen.
        Timer.Stop();
        IsNewRequestSubmitting = true;
        var response = await NewOtpRequestAsync.Invoke(OtpReceiver);
        // Cleared before the Success check so that the spinner goes away even when the request
        // fails.
        IsNewRequestSubmitting = false;

        if (!response.Success)
        {
            return;
        }

        _remainingTime = TimeSpan.FromSeconds(Ttl);
        // SetInitialValues creates and enables a new timer, so the countdown resumes from Ttl, for
        // example 300 seconds.
        SetInitialValues();
        Timer.Start();
        StateHasChanged();
    }

    protected async Task OnOpenChatButtonClicked()
    {
        await OpenChat.InvokeAsync();
    }

    /// <summary>
    /// Runs on a timer thread for every one-second tick. Example: from 00:02, two ticks reach zero,
    /// the timer stops and any shown error is cleared.
    /// </summary>
    private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        _remainingTime = _remainingTime.Subtract(TimeSpan.FromSeconds(1));

        if (_remainingTime.TotalSeconds <= 0)
        {
            Timer.Stop();
            Error = new Error();
        }

        // The tick does not run on the renderer's dispatcher, so the render request goes through
        // InvokeAsync.
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Resets the step to a fresh state; OnInitialized and a successful new-code request both call
    /// it after setting _remainingTime.
    /// </summary>
    private void SetInitialValues()
    {
        Timer = new System.Timers.Timer(1000);
        // The handler is attached to the new instance, because ticks from this instance are what
        // move _remainingTime.
        Timer.Elapsed += OnTimerElapsed;
        Timer.AutoReset = true;
        Timer.Enabled = true;
        HasMessage = false;
        Error = new Error();
        _remainingAttempts = 0;
        _maxFailedAttempts = 0;
    }

    #endregion

    #region Rendering

    /// <summary>
    /// Builds by hand the card that a Razor template would produce. Sequence numbers are fixed
    /// literals per source position, which the renderer needs in order to compare frames between
    /// renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Elevation", 0);
        builder.AddAttribute(2, "Class", "sign-up page-wrapper pa-6");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudCard>(4);
            paper.AddAttribute(5, "Class", "rounded-12");
            paper.AddAttribute(6, "Elevation", 0);
            paper.AddAttribute(7, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(8);
                card.AddAttribute(9, "Class", "pa-2");
                card.AddAttribute(10, "CardHeaderContent", (RenderFragment)RenderHeader);
                card.CloseComponent();

                card.OpenComponent<MudCardContent>(26);
                card.AddAttribute(27, "Class", "pa-2");
                card.AddAttribute(28, "ChildContent", (RenderFragment)RenderContent);
                card.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudText>(11);
        builder.AddAttribute(12, "Class", "d-flex flex-wrap typo__400--20 color-neutral--500 otp-verification__title");
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudIconButton>(14);
            title.AddAttribute(15, "Icon", BackIcon);
            title.AddAttribute(16, "Class", "color-neutral--800 mr-3 otp-verification__button--back");
            title.AddAttribute(17, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackButtonClicked));
            title.AddAttribute(18, "Size", Size.Small);
            title.CloseComponent();
            title.AddMarkupContent(19, " ");
            title.AddContent(20, SignupResource.OtpVerificationTitle);
            title.AddMarkupContent(21, " ");
            title.OpenElement(22, "span");
            title.AddAttribute(23, "class", "typo__400--20  color-neutral--800 ml-1 otp-verification__receiver");
            title.AddContent(24, OtpReceiver);
            title.CloseElement();
        }));
        builder.CloseComponent();
    }

    private void RenderContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTextField<string>>(29);
        builder.AddAttribute(30, "Margin", Margin.Dense);
        // Each 0 in the mask accepts one digit, and the spaces are literal separators, which is
        // why the submit handler strips them.
        builder.AddAttribute(31, "Mask", new PatternMask("0 0 0 0 0 0"));
        builder.AddAttribute(32, "InputMode", InputMode.numeric);
        builder.AddAttribute(33, "Placeholder", "-    -    -    -    -    -");
        builder.AddAttribute(34, "Class", "mt-6 mb-3 rounded-12 otp-verification__input");
        builder.AddAttribute(35, "Variant", Variant.Outlined);
        builder.AddAttribute(36, "Immediate", true);
        builder.AddAttribute(37, "Value", OtpCode);
        // Immediate binding updates OtpCode on every keystroke, so the submit button's Disabled
        // state is recalculated as the user types.
        builder.AddAttribute(38, "ValueChanged", EventCallback.Factory.Create<string>(this, value => OtpCode = value));
        builder.CloseComponent();

        builder.OpenComponent<AlertMessage>(40);
        builder.AddAttribute(41, "Error", Error);
        // The alert is visible only while the current Error has a non-zero Code; SetInitialValues
        // and the end of the countdown swap in a fresh Error.
        builder.AddAttribute(42, "Show", Error.Code != 0);
        builder.CloseComponent();

        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "class", "mb-6");
        builder.OpenElement(46, "span");
        builder.AddAttribute(47, "class", "typo__400--14 color-neutral--500");
        builder.AddContent(48, SignupResource.YouHaveRequested);
        builder.CloseElement();
        builder.AddMarkupContent(49, " ");
        builder.OpenElement(50, "strong");
        builder.OpenElement(51, "span");
        builder.AddAttribute(52, "class", "typo__400--14 color-neutral--800");
        builder.AddContent(53, $" {OtpTryCount} {SignupResource.OutOf} {OtpTryLimit} ");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(54, " ");
        builder.OpenElement(55, "span");
        builder.AddAttribute(56, "class", "typo__400--14 color-neutral--500");
        builder.AddContent(57, SignupResource.SendSMSWithin24Hours);
        builder.CloseElement();
        builder.AddMarkupContent(58, " ");
        builder.OpenElement(59, "strong");
        builder.OpenElement(60, "span");
        builder.AddAttribute(61, "class", "typo__400--14 color-neutral--800");
        // The escaped colon is needed by TimeSpan custom formatting; 90 seconds renders as
        // (01:30).
        builder.AddContent(62, $" ({_remainingTime:mm\\:ss})");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // The new-code button appears either when OtpUtil judges this the last try or when it
        // judges the countdown stopped.
        if (OtpUtil.IsLastOtpTry(_remainingAttempts, _maxFailedAttempts, OtpTryCount, OtpTryLimit)
            || OtpUtil.IsTimerStop(_remainingTime))
        {
            builder.OpenComponent<MudButton>(63);
            builder.AddAttribute(64, "Variant", Variant.Outlined);
            builder.AddAttribute(65, "Color", Color.Warning);
            builder.AddAttribute(66, "FullWidth", true);
            builder.AddAttribute(67, "DropShadow", false);
            builder.AddAttribute(68, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnNewRequestButtonClicked));
            builder.AddAttribute(69, "Class", "platform-btn mb-2 otp-verification__button--new-request rounded-lg");
            builder.AddAttribute(70, "ChildContent", (RenderFragment)(button =>
            {
                if (IsNewRequestSubmitting)
                {
                    button.OpenComponent<MudProgressCircular>(71);
                    button.AddAttribute(72, "Color", Color.Default);
                    button.AddAttribute(73, "Indeterminate", true);
                    button.AddAttribute(74, "Class", "otp-verification__submit-spinner mr-2");
                    button.CloseComponent();
                }

                button.OpenComponent<MudText>(75);
                button.AddAttribute(76, "ChildContent", (RenderFragment)(text => text.AddContent(77, SignupResource.RequestNewOtp)));
                button.CloseComponent();
            }));
            builder.CloseComponent();
        }

        // When OtpUtil reports the last request of the day, only the chat button is added and the
        // early return leaves out the submit button.
        if (OtpUtil.IsLastRequestOtpOnDay(_remainingAttempts, _maxFailedAttempts, OtpTryCount, OtpTryLimit))
        {
            builder.OpenComponent<MudButton>(78);
            builder.AddAttribute(79, "Variant", Variant.Outlined);
            builder.AddAttribute(80, "Color", Color.Warning);
            builder.AddAttribute(81, "FullWidth", true);
            builder.AddAttribute(82, "DropShadow", false);
            builder.AddAttribute(83, "StartIcon", ChatIcon);
            builder.AddAttribute(84, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOpenChatButtonClicked));
            builder.AddAttribute(85, "Class", "platform-btn mb-2 otp-verification__button--call-service rounded-lg");
            builder.AddAttribute(86, "ChildContent", (RenderFragment)(button =>
            {
                button.OpenComponent<MudText>(87);
                button.AddAttribute(88, "ChildContent", (RenderFragment)(text => text.AddContent(89, SignupResource.ChatWithCustomerService)));
                button.CloseComponent();
            }));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudButton>(90);
        builder.AddAttribute(91, "Variant", Variant.Filled);
        builder.AddAttribute(92, "Color", Color.Primary);
        builder.AddAttribute(93, "FullWidth", true);
        builder.AddAttribute(94, "DropShadow", false);
        // Stays disabled while a submit is running or while OtpUtil rejects the code, so only one
        // verification request can be in flight.
        builder.AddAttribute(95, "Disabled", !IsValidOtp() || IsSubmitting);
        builder.AddAttribute(96, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSubmitButtonClicked));
        builder.AddAttribute(97, "Class", "platform-btn otp-verification__button--submit rounded-lg");
        builder.AddAttribute(98, "ChildContent", (RenderFragment)(button =>
        {
            if (IsSubmitting)
            {
                button.OpenComponent<MudProgressCircular>(99);
                button.AddAttribute(100, "Color", Color.Default);
                button.AddAttribute(101, "Indeterminate", true);
                button.AddAttribute(102, "Class", "otp-verification__submit-spinner mr-2");
                button.CloseComponent();
            }

            button.OpenComponent<MudText>(103);
            button.AddAttribute(104, "ChildContent", (RenderFragment)(text => text.AddContent(105, SignupResource.Submit)));
            button.CloseComponent();
        }));
        builder.CloseComponent();
    }

    #endregion
}
