using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.Login;

/// <summary>
/// Hands back one fixed login token for every successful login.
/// </summary>
public static class AuthenticationStub
{
    private const string TOKEN = "<ACCESS_TOKEN>";
    
    
    public static TokenResponse SuccessLogin()
    {
        return new TokenResponse
        {
            AccessToken = TOKEN,
            ExpiresIn = DateTime.UtcNow.AddDays(7).Second,
            RefreshToken = TOKEN
        };
    }
}
