/*
 * Simulates sign-up and sign-in against sample data. Email and phone one-time-code requests and
 * verifications are delegated to fake data classes, and code verification receives the configured
 * application from the injected options. Refresh renews only tokens that the authentication stub
 * recognizes, and logout only waits and then succeeds.
 */
using BrideMex.Account.Application.Common.Options;
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.FakeInfrastructure.FakeData.Login;
using BrideMex.Shared.FakeInfrastructure.FakeData.SignUp;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

/// <summary>
/// A verified sign-up code signs in the fake user for the configured application.
/// </summary>
public class FakeSharedAuthService(ApplicationOptions applicationOptions) : ISharedAuthService
{
    public Task<ApiResponseBase<OtpResultDto>> RequestEmailOtpAsync(string email)
    {
        // Every address except the fake user's email succeeds, so that one address is the way to
        // exercise the rejection path. The comparison is exact and case-sensitive.
        if (email != UserJanDoeFake.UserJahnDoeEmail)
        {
            return Task.FromResult(RequestEmailOtpFakeData.SuccessRegisterEmail(email));
        }

        var error = new Error
        {
            Code = 12345678,
            Message = "The email address or domain name is not valid."
        };
        return Task.FromResult(RequestEmailOtpFakeData.FailRegisterEmail(email, error));
    }

    public async Task<ApiResponseBase<VerifyEmailOtpDto>> VerifyEmailOtpAsync(string code)
    {
        return await Task.FromResult(VerifyEmailOtpFakeData.VerifyEmailOtp(code, applicationOptions.Application));
    }

    public async Task<ApiResponseBase<VerifyExternalEmailDto>> VerifyExternalEmailAsync(ExternalEmail externalEmail)
    {
        return await Task.FromResult(VerifyExternalEmailFakeData.VerifyEmailOtp(externalEmail));
    }

    public async Task<ApiResponseBase<OtpResultDto>> RequestPhoneOtpAsync(string phoneNumber)
    {
        return await Task.FromResult(RequestPhoneOtpFakeData.RequestPhoneOtpAsync(phoneNumber));
    }

    public async Task<ApiResponseBase<VerifyPhoneOtpDto>> VerifyPhoneOtpAsync(string code, string invitationCode)
    {
        return await Task.FromResult(VerifyPhoneOtpFakeData.VerifyPhoneOtp(code, invitationCode, applicationOptions.Application));
    }

    public async Task<ApiResponseBase<TokenResponse>> RefreshTokenAsync(AccessTokenRenewal accessTokenRenewal)
    {
        // A token the fake handed out is renewed for the same user, so the user stays signed in;
        // any other token fails, as an unknown session would.
        var token = AuthenticationStub.Refresh(accessTokenRenewal.RefreshToken);
        if (token is null)
        {
            // The failure response sets no Success flag and carries only the error.
            return await Task.FromResult(new ApiResponseBase<TokenResponse>
            {
                Error = new Error { Code = 12345678, Message = "The refresh token is not valid." }
            });
        }

        return await Task.FromResult(new ApiResponseBase<TokenResponse> { Success = true, Data = token });
    }

    public async Task<ApiResponseBase<object>> Logout()
    {
        // The one-second delay imitates a server round trip. No token or session state is cleared
        // here.
        await Task.Delay(1000);
        var result = new ApiResponseBase<object>
        {
            Success = true,
        };
        return result;
    }
}
