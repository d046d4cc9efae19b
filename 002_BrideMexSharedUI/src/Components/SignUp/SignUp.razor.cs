/*
 * Runs a multi-step sign-up flow: device registration, then email OTP request and verification,
 * then phone OTP request and verification, with the current step held in SignUpType. The network
 * calls arrive as delegate parameters from the parent, and each wrapper here invokes one of them.
 * On success a wrapper copies TTL and rate-limit figures into component state and moves SignUpType
 * to the next step. Exceptions are caught, logged and reduced to the UnknownError flag rather than
 * rethrown, so callers receive either the delegate's response or a freshly constructed empty one.
 * After phone verification, profile and token state decide between the update-profile page and the
 * dashboard.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Fluxor;
using Microsoft.JSInterop;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Extensions;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components.Common;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;
using RESTCountries.NET.Models;
using BrideMex.Web.Infrastructure.Stores.Profile;
using BrideMex.Web.Infrastructure.Stores.Token;
using Microsoft.IdentityModel.Tokens;

namespace BrideMex.SharedUI.Components.SignUp
{
    public partial class SignUp : ComponentBase
    {
        #region Parameters

        /// <summary>
        /// The parent sets this, but the component also overwrites it as the flow advances, so it
        /// tracks the current step rather than a fixed mode.
        /// </summary>
        [Parameter]
        public SignUpType SignUpType { get; set; }

        /// <summary>
        /// Called with the value read from platform storage under the key UUID; a successful result
        /// moves the flow to Pending.
        /// </summary>
        [Parameter]
        public Func<string, Task<ApiResponseBase<TokenResponse>>>? OnRegisterDevice { get; set; }

        [Parameter]
        public Func<string, Task<ApiResponseBase<OtpResultDto>>>? OnRequestEmailOtp { get; set; }

        [Parameter]
        public Func<string, Task<ApiResponseBase<OtpResultDto>>>? OnRequestPhoneOtp { get; set; }

        [Parameter]
        public Func<string, Task<ApiResponseBase<VerifyEmailOtpDto>>>? OnVerifyEmailOtp { get; set; }

        [Parameter]
        public Func<string, Task<ApiResponseBase<VerifyPhoneOtpDto>>>? OnVerifyPhoneOtp { get; set; }

        #endregion Parameters

        #region Dependencies

        [Inject]
        private IPlatformStorageService PlatformStorage { get; set; } = default!;
        [Inject]
        private ILogger<SignUp> Logger { get; set; } = default!;
        [Inject]
        private IJSRuntime JsRuntime { get; set; } = default!;
        [Inject]
        private NavigationManager NavManager { get; set; } = default!;
        [Inject]
        private IState<ProfileState> ProfileState { get; set; } = default!;
        [Inject]
        private IState<TokenInfoState> TokenInfoState { get; set; } = default!;

        #endregion Dependencies

        #region Properties

        [Parameter]
        public string CurrentCountry { get; set; } = string.Empty;

        private List<Country> CountryList { get; set; } = new();

        private Error Error { get; set; } = new();

        private bool UnknownError { get; set; }

        private bool IsLoaded { get; set; }

        private bool HasError { get; set; }

        private string Email { get; set; } = string.Empty;

        private string PhoneNumber { get; set; } = string.Empty;

        /// <summary>
        /// EmailOtpTtl and EmailOtpTryLimitTime both come from the same response Ttl, one as raw
        /// seconds and one as a TimeSpan.
        /// </summary>
        private int EmailOtpTtl { get; set; }

        private int PhoneOtpTtl { get; set; }

        private int EmailOtpTryCount { get; set; }

        private int PhoneOtpTryCount { get; set; }

        private int EmailOtpTryLimit { get; set; }

        private int PhoneOtpTryLimit { get; set; }

        private TimeSpan EmailOtpTryLimitTime { get; set; } = TimeSpan.Zero;

        private TimeSpan PhoneOtpTryLimitTime { get; set; } = TimeSpan.Zero;

        #endregion Properties

        #region SignUp Method

        protected override async Task OnInitializedAsync()
        {
            // IsLoaded starts true here, but RegisterDevice sets it to false while the device call
            // is in flight and back to true afterwards.
            IsLoaded = true;

            UnknownError = false;

            CountryList = CountryUtil.GetAll();

            // Request device verification token when user doesn't have token
            if (SignUpType != SignUpType.WithPhone)
                await RegisterDevice();
        }

        protected async Task<ApiResponseBase<OtpResultDto>> RequestEmailOtp(string email)
        {
            var response = new ApiResponseBase<OtpResultDto>();

            // Clearing HasError and re-rendering before the await removes any earlier error
            // message while the request runs.
            HasError = false;
            StateHasChanged();

            try
            {
                response = await OnRequestEmailOtp.Invoke(email);

                // On failure this method neither stores the error nor re-renders; the caller gets
                // the unsuccessful response and handles it.
                if (response.Success)
                {
                    SignUpType = SignUpType.WithEmail;
                    Email = email;

                    EmailOtpTtl = response.Data.Ttl;
                    EmailOtpTryCount = response.Data.RequestsCount;

                    // For example, a Ttl of 120 sets EmailOtpTtl to 120 and EmailOtpTryLimitTime
                    // to two minutes.
                    EmailOtpTryLimitTime = TimeSpan.FromSeconds(response.Data.Ttl);
                    EmailOtpTryLimit = response.Data.RateLimit.Count;

                    StateHasChanged();
                }
            }
            catch (Exception ex)
            {
                UnknownError = true;
                Logger.LogError(ex, "Error in request email otp");
            }

            return response;
        }

        /// <summary>
        /// For a new user, BackAction clears HasError, sets Pending and re-renders, and the next
        /// line then moves the step to WithPhone. An existing user goes straight to the dashboard.
        /// </summary>
        protected void RegisterEmailSuccessAction(bool isNewUser)
        {
            if (isNewUser)
            {
                BackAction(SignUpType.Pending);

                SignUpType = SignUpType.WithPhone;
            }
            else
            {
                NavManager.NavigateTo("dashboard");
            }

            StateHasChanged();
        }

        /// <summary>
        /// Called after phone verification. A personal account with no first or last name is sent
        /// to update-profile; everyone else goes to the dashboard.
        /// </summary>
        protected void RegisterPhoneSuccessAction()
        {
            if (ShouldUpdateProfile())
                NavManager.NavigateTo("update-profile");
            else
                NavManager.NavigateTo("dashboard");

            StateHasChanged();
        }

        protected async Task<ApiResponseBase<VerifyEmailOtpDto>> SubmitEmailOtp(string emailOtp)
        {
            var response = new ApiResponseBase<VerifyEmailOtpDto>();

            HasError = false;
            StateHasChanged();

            try
            {
                response = await OnVerifyEmailOtp.Invoke(emailOtp);

                // Only a successful verification moves the step to WithPhone; a failed one leaves
                // the email OTP step showing.
                if (response.Success)
                    SignUpType = SignUpType.WithPhone;
            }
            catch (Exception ex)
            {
                UnknownError = true;
                Logger.LogError(ex, "Error in verify email otp");
            }

            return response;
        }

        protected async Task<ApiResponseBase<OtpResultDto>> RequestPhoneOtp(string phoneNumber)
        {
            var response = new ApiResponseBase<OtpResultDto>();

            HasError = false;
            StateHasChanged();

            try
            {
                response = await OnRequestPhoneOtp.Invoke(phoneNumber);

                if (response.Success)
                {
                    // Unlike the email path, a failure here stores the response Error and sets
                    // HasError, so the component itself can show the message.
                    SignUpType = SignUpType.WithPhoneOtp;
                    PhoneNumber = phoneNumber;

                    PhoneOtpTtl = response.Data.Ttl;
                    PhoneOtpTryCount = response.Data.RequestsCount;

                    PhoneOtpTryLimitTime = TimeSpan.FromSeconds(response.Data.Ttl);
                    PhoneOtpTryLimit = response.Data.RateLimit.Count;
                }
                else
                {
                    Error = response.Error;
                    HasError = true;
                }
            }
            catch (Exception ex)
            {
                UnknownError = true;
                Logger.LogError(ex, "Error in request phone otp");
            }

            // This re-render runs on success, on failure and after a caught exception, so the step
            // change or error always appears.
            StateHasChanged();

            return response;
        }

        /// <summary>
        /// Register user using Phone OTP
        /// </summary>
        protected async Task<ApiResponseBase<VerifyPhoneOtpDto>> SubmitPhoneOtp(string phoneNumberOtp, string referralCode)
        {
            // The step is not changed here. Navigation after a successful verification happens in
            // RegisterPhoneSuccessAction.
            var response = new ApiResponseBase<VerifyPhoneOtpDto>();

            try
            {
                response = await OnVerifyPhoneOtp.Invoke(phoneNumberOtp);
            }
            catch (Exception ex)
            {
                UnknownError = true;
                Logger.LogError(ex, "Error in verify phone otp");
            }

            return response;
        }

        protected async Task OpenChat()
        {
            try
            {
                // The chat opens only when the profile state belongs to an authenticated user;
                // otherwise the method does nothing.
                if (ProfileState.Value.IsForAuthenticatedUser)
                {
                    var fullName = ProfileState.Value.FirstName + " " + ProfileState.Value.LastName;
                    var email = ProfileState.Value.Email;
                    var phone = ProfileState.Value.Phone;
                    var gpn = TokenInfoState.Value.Gpn;
                    // Passed to the script as the literal "Business" or "Personal", depending on
                    // the token state.
                    var customerType = TokenInfoState.Value.IsBusinessUser ? "Business" : "Personal";

                    // Calls the JavaScript function OpenChat with five positional arguments, so
                    // their order must match that function's parameters.
                    await JsRuntime.InvokeVoidAsync("OpenChat", fullName, email, phone, gpn, customerType);
                }
            }
            catch (Exception ex)
            {
                UnknownError = true;
                Logger.LogError(ex, "Error in loading admin chat");
            }
        }

        #endregion SignUp Method

        #region Other Methods

        /// <summary>
        /// Switches to the given step, drops any shown error and re-renders.
        /// RegisterEmailSuccessAction calls it and then overrides the step.
        /// </summary>
        private void BackAction(SignUpType mode)
        {
            SignUpType = mode;
            HasError = false;

            StateHasChanged();
        }

        private async Task RegisterDevice()
        {
            // IsLoaded is restored after the try block even when an exception is caught, because
            // the catch does not rethrow.
            IsLoaded = false;

            try
            {
                var uuid = PlatformStorage.Get("UUID", string.Empty);

                var result = await OnRegisterDevice.Invoke(uuid);

                // Success sets the step to Pending. On failure the step is left as it was, and the
                // error is stored and rendered.
                if (result.Success)
                    SignUpType = SignUpType.Pending;
                else
                {
                    Error = result.Error;
                    HasError = true;

                    StateHasChanged();
                }
            }
            catch (Exception ex)
            {
                UnknownError = true;
                Logger.LogError(ex, "Error in register web device");
            }

            IsLoaded = true;
        }

        private bool ShouldUpdateProfile()
        {
            // All four conditions must hold. An authenticated personal user with empty first and
            // last names gives true; the same user marked as a business user, or with either name
            // filled in, gives false.
            return ProfileState.Value.IsForAuthenticatedUser && ProfileState.Value.FirstName.IsNullOrEmpty()
                && ProfileState.Value.LastName.IsNullOrEmpty() && !TokenInfoState.Value.IsBusinessUser;
        }

        #endregion Other Methods
    }
}
