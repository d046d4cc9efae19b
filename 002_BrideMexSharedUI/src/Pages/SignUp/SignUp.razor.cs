/*
 * Builds the sign-up page: an app bar, a sign-up component wired to device-registration and OTP
 * delegates, and a terms line with two configured links. A referral code arriving in the query
 * string is saved to platform storage on initialization. Phone OTP verification uses the query
 * value when present and falls back to the stored one otherwise. The Step query value chooses the
 * sign-up type the component starts with.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using MudBlazor;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components.Common;
using BrideMex.SharedUI.Components.SignUp;
using BrideMex.Web.Infrastructure.Resources;
using SignUpComponent = BrideMex.SharedUI.Components.SignUp.SignUp;

namespace BrideMex.SharedUI.Pages.SignUp;

[Route(ROUTE)]
public class SignUpPage : ComponentBase
{
    [Inject] private ISharedAuthService AuthService { get; set; }

    [Inject] private IWebAuthService WebAuthService { get; set; }

    [Inject] private IPlatformStorageService PlatformStorage { get; set; }

    [Inject] private IConfiguration Configuration { get; set; }

    protected const string ROUTE = "signup";

    /// <summary>
    /// Filled from the query string, so it is null whenever the current URL carries no
    /// ReferralCode.
    /// </summary>
    [Parameter]
    [SupplyParameterFromQuery]
    public string? ReferralCode { get; set; }

    [Parameter]
    [SupplyParameterFromQuery]
    public string? Step { get; set; }

    /// <summary>
    /// The code is stored only when the query supplies one. A later visit without the query
    /// therefore keeps any earlier stored value, for example one saved from
    /// signup?ReferralCode=ABC.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();

        if (ReferralCode != null)
        {
            PlatformStorage.Set("ReferralCode", ReferralCode);
        }
    }

    protected async Task<ApiResponseBase<TokenResponse>> RegisterDevice(string platformDeviceId) => await WebAuthService.RegisterDeviceAsync(platformDeviceId);

    protected async Task<ApiResponseBase<OtpResultDto>> RequestEmailOtp(string email) => await AuthService.RequestEmailOtpAsync(email);

    protected async Task<ApiResponseBase<VerifyEmailOtpDto>> VerifyEmailOtp(string code) => await AuthService.VerifyEmailOtpAsync(code);

    protected async Task<ApiResponseBase<OtpResultDto>> RequestPhoneOtp(string phoneNumber) => await AuthService.RequestPhoneOtpAsync(phoneNumber);

    protected async Task<ApiResponseBase<VerifyPhoneOtpDto>> VerifyPhoneOtp(string code)
    {
        // The query value wins over storage, and when neither exists an empty string is sent.
        var referralCode = ReferralCode ?? PlatformStorage.Get<string>("ReferralCode", "");

        return await AuthService.VerifyPhoneOtpAsync(code, referralCode);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AppBar>(0);
        builder.CloseComponent();
        builder.AddMarkupContent(1, "\n");

        builder.OpenComponent<SignUpComponent>(2);
        builder.AddComponentParameter(3, "OnRequestEmailOtp", new Func<string, Task<ApiResponseBase<OtpResultDto>>>(RequestEmailOtp));
        builder.AddComponentParameter(4, "OnRegisterDevice", new Func<string, Task<ApiResponseBase<TokenResponse>>>(RegisterDevice));
        builder.AddComponentParameter(5, "OnVerifyEmailOtp", new Func<string, Task<ApiResponseBase<VerifyEmailOtpDto>>>(VerifyEmailOtp));
        builder.AddComponentParameter(6, "OnRequestPhoneOtp", new Func<string, Task<ApiResponseBase<OtpResultDto>>>(RequestPhoneOtp));
        builder.AddComponentParameter(7, "OnVerifyPhoneOtp", new Func<string, Task<ApiResponseBase<VerifyPhoneOtpDto>>>(VerifyPhoneOtp));
        // If Step is missing or does not parse as a SignUpType, the component gets
        // default(SignUpType), the enum's zero value.
        builder.AddComponentParameter(8, "SignUpType", Step?.ToNullableEnum<SignUpType>() ?? default(SignUpType));
        builder.CloseComponent();
        builder.AddMarkupContent(9, "\n\n");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "sign-up__term-wrapper");
        builder.OpenComponent<MudText>(12);
        builder.AddComponentParameter(13, "Class", "sign-up__terms color-neutral--400 typo__400--12 mb-8");
        // The terms sentence is assembled from resource text, two links and literal separators in
        // a fixed order.
        builder.AddComponentParameter(14, "ChildContent", (RenderFragment)(text =>
        {
            text.AddContent(15, SignupResource.TermAndPolicy);
            text.AddMarkupContent(16, "\n        ");

            text.OpenComponent<MudLink>(17);
            text.AddComponentParameter(18, "Class", "color-neutral--400 typo__400--12 mb-8");
            // Both link targets are read from configuration under Website:Terms and
            // Website:Policy. A missing key yields a null Href.
            text.AddComponentParameter(19, "Href", Configuration["Website:Terms"]);
            text.AddComponentParameter(20, "ChildContent", (RenderFragment)(link => link.AddContent(21, SignupResource.TermsAndConditions)));
            text.CloseComponent();

            text.AddMarkupContent(22, " and\n        ");

            text.OpenComponent<MudLink>(23);
            text.AddComponentParameter(24, "Class", "color-neutral--400 typo__400--12 mb-8");
            text.AddComponentParameter(25, "Href", Configuration["Website:Policy"]);
            text.AddComponentParameter(26, "ChildContent", (RenderFragment)(link => link.AddContent(27, SignupResource.PrivacyPolicy)));
            text.CloseComponent();

            text.AddMarkupContent(28, ".\n    ");
        }));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
