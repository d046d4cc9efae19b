#region Using Directives

using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
/// Service for handling authentication.
/// </summary>
public interface ISharedAuthService
{
    /// <summary>
    /// Requests an email OTP asynchronously.
    /// </summary>
    /// <param name="email">The email address to request the OTP for.</param>
    /// <returns>A task representing the asynchronous operation, with the result containing the API response.</returns>
    Task<ApiResponseBase<OtpResultDto>> RequestEmailOtpAsync(string email);

    /// <summary>
    /// Verifies an email OTP asynchronously.
    /// </summary>
    /// <param name="code">The OTP code.</param>
    /// <returns>A task representing the asynchronous operation, with the result containing the API response.</returns>
    Task<ApiResponseBase<VerifyEmailOtpDto>> VerifyEmailOtpAsync(string code);
    
    /// <summary>
    /// Verifies an email from an external provider asynchronously.
    /// </summary>
    /// <param name="externalEmail">The external email information.</param>
    /// <returns>A task representing the asynchronous operation, with the result containing the API response.</returns>
    Task<ApiResponseBase<VerifyExternalEmailDto>> VerifyExternalEmailAsync(ExternalEmail externalEmail);

    /// <summary>
    /// Requests a phone OTP asynchronously.
    /// </summary>
    /// <param name="phoneNumber">The phone number to request the OTP for.</param>
    /// <returns>A task representing the asynchronous operation, with the result containing the API response.</returns>
    Task<ApiResponseBase<OtpResultDto>> RequestPhoneOtpAsync(string phoneNumber);

    /// <summary>
    /// Verifies a phone OTP asynchronously.
    /// </summary>
    /// <param name="code">The OTP code.</param>
    /// <param name="invitationCode">The invitation code.</param>
    /// <returns>A task representing the asynchronous operation, with the result containing the API response.</returns>
    Task<ApiResponseBase<VerifyPhoneOtpDto>> VerifyPhoneOtpAsync(string code, string? invitationCode);

    /// <summary>
    /// Refreshes the access token asynchronously.
    /// </summary>
    /// <param name="accessTokenRenewal">The access token renewal parameters.</param>
    /// <returns>A task representing the asynchronous operation, with the result containing the API response.</returns>
    Task<ApiResponseBase<TokenResponse>> RefreshTokenAsync(AccessTokenRenewal accessTokenRenewal);

    /// <summary>
    /// Logs out the user asynchronously.
    /// </summary>
    /// <returns>A task representing the asynchronous operation, with the result containing the API response.</returns>
    Task<ApiResponseBase<object>> Logout();
}
