using BrideMex.Account.Application.Common.Options;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.FakeInfrastructure.FakeData.Login;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Web.FakeInfrastructure.FakeServices;

/// <summary>
/// Signs in the fake users; like the real service, a sign-in hands its tokens to the authentication
/// service, and device registration or an accepted invitation only stores a temporary token.
/// </summary>
public class FakeWebAuthService(IAuthenticationService authenticationService, ITokenStore tokenStore,
    ApplicationOptions applicationOptions) : IWebAuthService
{
    private static readonly (string Email, string Gpn, string Password, UserType UserType)[] Users =
    [
        (UserJonDoeFake.UserJohnDoeEmail, UserJonDoeFake.UserJohnDoeGpn, UserJonDoeFake.UserJohnDoePassword, UserType.Personal),
        (UserJanDoeFake.UserJahnDoeEmail, UserJanDoeFake.UserJahnDoeGpn, UserJanDoeFake.UserJahnDoePassword, UserType.BusinessOwner)
    ];

    /// <summary>
    /// The username is the email or the GPN. Both users share one email, so the password tells them
    /// apart.
    /// </summary>
    public async Task<ApiResponseBase<TokenResponse>> Login(Authentication user)
    {
        await Task.Delay(500);
        var match = Users.FirstOrDefault(u => user.Password == u.Password &&
            (user.Username == u.Gpn || string.Equals(user.Username, u.Email, StringComparison.OrdinalIgnoreCase)));

        if (match.Gpn is null)
        {
            return new ApiResponseBase<TokenResponse>
            {
                Error = new Error { Code = 12345678, Message = "The username or password is incorrect." }
            };
        }

        return await SignInAsync(match.Gpn, match.UserType);
    }

    /// <summary>
    /// The fake QR hub reports every code as scanned at once, so a QR sign-in signs in the first
    /// fake user.
    /// </summary>
    public async Task<ApiResponseBase<TokenResponse>> LoginWithQrCode(LoginQrCodeRequest request)
    {
        await Task.Delay(500);
        return await SignInAsync(Users[0].Gpn, Users[0].UserType);
    }

    public Task<ApiResponseBase<TokenResponse>> RegisterDeviceAsync(string platformDeviceId) => StoreTemporaryTokenAsync();

    public Task<ApiResponseBase<TokenResponse>> AcceptInvitationAsync(string platformDeviceId, string token) => StoreTemporaryTokenAsync();

    private async Task<ApiResponseBase<TokenResponse>> SignInAsync(string gpn, UserType userType)
    {
        var token = AuthenticationStub.SuccessLogin(gpn, userType, applicationOptions.Application);
        await authenticationService.Login(token.AccessToken, token.RefreshToken);
        return new ApiResponseBase<TokenResponse> { Success = true, Data = token };
    }

    private async Task<ApiResponseBase<TokenResponse>> StoreTemporaryTokenAsync()
    {
        var token = AuthenticationStub.TemporaryToken();
        await tokenStore.SetTokensAsync(token.AccessToken, token.RefreshToken);
        await tokenStore.SetSessionIdAsync(token.AccessToken.Parse().SessionId);
        return new ApiResponseBase<TokenResponse> { Success = true, Data = token };
    }
}
