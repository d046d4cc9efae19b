/*
 * Declares four ways to obtain a TokenResponse: credential login, QR code login, device
 * registration and accepting an invitation.
 */
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Account.Application.Services;

public interface IWebAuthService
{
    Task<ApiResponseBase<TokenResponse>> Login(Domain.Models.Authentication user);
    Task<ApiResponseBase<TokenResponse>> LoginWithQrCode(LoginQrCodeRequest request);
    Task<ApiResponseBase<TokenResponse>> RegisterDeviceAsync(string platformDeviceId);
    /// <summary>
    /// Takes the same platform device id string as RegisterDeviceAsync, plus the invitation token.
    /// </summary>
    Task<ApiResponseBase<TokenResponse>> AcceptInvitationAsync(string platformDeviceId, string token);
}
