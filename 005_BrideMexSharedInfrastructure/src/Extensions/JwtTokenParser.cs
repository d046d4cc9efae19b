/*
 * Reads JWTs without checking their signature or lifetime and turns their claims into a claim list
 * or account models. Each method first returns an empty or default result for null or whitespace
 * input. Otherwise it decodes the token with JwtSecurityTokenHandler.ReadJwtToken, which throws on
 * malformed text.
 */
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models;

namespace BrideMex.Shared.Infrastructure.Extensions;

public static class JwtTokenParser
{
    public static IEnumerable<Claim> GetClaims(string token)
    {
        if (string.IsNullOrWhiteSpace(token)) return [];

        var jwtToken = new JwtSecurityTokenHandler().ReadJwtToken(token);
        var claims = new List<Claim>();
        claims.AddRange(jwtToken.Claims);
        // parsed_iat and parsed_exp are appended after the token's own claims. They use the fixed
        // en-US culture, so their text doesn't change with the machine's culture.
        claims.Add(new Claim("parsed_iat",jwtToken.IssuedAt.ToString(CultureInfo.GetCultureInfo("en-US"))));
        claims.Add(new Claim("parsed_exp",jwtToken.ValidTo.ToString(CultureInfo.GetCultureInfo("en-US"))));
        return claims;
    }

    public static AccessToken Parse(this string accessToken)
    {
        AccessToken result = new AccessToken();
        if (!string.IsNullOrWhiteSpace(accessToken))
        {
            var handler = new JwtSecurityTokenHandler();
            var jwtToken = handler.ReadJwtToken(accessToken);
            result.ExpireAt = jwtToken.ValidTo;
            result.IssuedAt = jwtToken.IssuedAt;
            // A missing upn claim gives UserId 0. A value that isn't an unsigned integer makes
            // ulong.Parse throw.
            result.UserId = ulong.Parse(jwtToken.Claims.FirstOrDefault(c => c.Type == "upn")?.Value ?? "0");
            // bool.Parse accepts only true or false, in any letter case, so any other is_temp
            // value throws. A missing claim counts as false.
            result.IsTemp = bool.Parse(jwtToken.Claims.FirstOrDefault(c => c.Type == "is_temp")?.Value ?? "false");
            result.Gpn = jwtToken.Claims.FirstOrDefault(c => c.Type == "gpn")?.Value ?? string.Empty;
            // Matched case-insensitively. A missing or unrecognized user_type falls back to
            // Subscriber.
            result.UserType = Enum.TryParse(jwtToken.Claims.FirstOrDefault(c => c.Type == "user_type")?.Value, true,
                out UserType userType)
                ? userType
                : UserType.Subscriber;
            result.Issuer = jwtToken.Issuer;
            result.SessionId = jwtToken.Claims.FirstOrDefault(c => c.Type == "session_id")?.Value ?? string.Empty;
        }

        return result;
    }

    /// <summary>
    /// A reduced form of Parse for temporary tokens that reads only the lifetime, the issuer and
    /// the is_temp flag.
    /// </summary>
    public static TemporaryTokenModel ParseTemporaryToken(string accessToken)
    {
        TemporaryTokenModel result = new TemporaryTokenModel();
        if (!string.IsNullOrWhiteSpace(accessToken))
        {
            var handler = new JwtSecurityTokenHandler();
            var jwtToken = handler.ReadJwtToken(accessToken);
            result.ExpireAt = jwtToken.ValidTo;
            result.IssuedAt = jwtToken.IssuedAt;
            result.IsTemp = bool.Parse(jwtToken.Claims.FirstOrDefault(c => c.Type == "is_temp")?.Value ?? "false");
            result.Issuer = jwtToken.Issuer;
        }

        return result;
    }

    /// <summary>
    /// Returns the given_name claim of an external ID token, or an empty string when the token or
    /// the claim is absent. GetFamilyFromExternalToken does the same with family_name.
    /// </summary>
    public static string GetNameFromExternalToken(this string idToken)
    {
        if (!string.IsNullOrWhiteSpace(idToken))
        {
            var handler = new JwtSecurityTokenHandler();
            var jwtToken = handler.ReadJwtToken(idToken);
            return jwtToken.Claims.FirstOrDefault(claim => claim.Type == "given_name")?.Value ?? string.Empty;
        }

        return string.Empty;
    }

    public static string GetFamilyFromExternalToken(this string idToken)
    {
        if (!string.IsNullOrWhiteSpace(idToken))
        {
            var handler = new JwtSecurityTokenHandler();
            var jwtToken = handler.ReadJwtToken(idToken);
            return jwtToken.Claims.FirstOrDefault(claim => claim.Type == "family_name")?.Value ?? string.Empty;
        }

        return string.Empty;
    }
}
