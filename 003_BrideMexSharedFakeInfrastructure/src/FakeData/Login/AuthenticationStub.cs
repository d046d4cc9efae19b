using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.Login;

/// <summary>
/// Hands out unsigned JWTs carrying the claims JwtTokenParser and AuthStateProvider read; the same
/// token serves as access and refresh token.
/// </summary>
public static class AuthenticationStub
{
    private const string ISSUER = "BrideMex.FakeBackend";
    private static readonly TimeSpan Lifetime = TimeSpan.FromDays(7);

    /// <summary>
    /// The fake users have no numeric id of their own, so their GPN stands in as the "upn".
    /// </summary>
    public static TokenResponse SuccessLogin(string gpn, UserType userType, ApplicationType application)
    {
        return Issue([
            new("upn", gpn), new("gpn", gpn), new("user_type", userType.ToString()),
            new("app_id", application.ToString()), new("is_temp", "false"), new("session_id", Guid.NewGuid().ToString())
        ]);
    }

    /// <summary>
    /// The anonymous device token: temporary, so it signs no one in.
    /// </summary>
    public static TokenResponse TemporaryToken()
    {
        return Issue([new("is_temp", "true"), new("session_id", Guid.NewGuid().ToString())]);
    }

    /// <summary>
    /// A new token with the same user and session claims and a fresh lifetime; null for a token this
    /// stub did not issue.
    /// </summary>
    public static TokenResponse? Refresh(string refreshToken)
    {
        var handler = new JwtSecurityTokenHandler();
        if (!handler.CanReadToken(refreshToken)) return null;

        var token = handler.ReadJwtToken(refreshToken);
        return token.Issuer != ISSUER
            ? null
            : Issue(token.Claims.Where(c => c.Type is not ("iss" or "nbf" or "exp" or "iat")));
    }

    private static TokenResponse Issue(IEnumerable<Claim> claims)
    {
        var now = DateTime.UtcNow;
        var token = new JwtSecurityTokenHandler().WriteToken(
            new JwtSecurityToken(new JwtHeader(), new JwtPayload(ISSUER, null, claims, now, now + Lifetime, now)));

        return new TokenResponse
        {
            AccessToken = token,
            ExpiresIn = (int)Lifetime.TotalSeconds,
            RefreshToken = token
        };
    }
}
