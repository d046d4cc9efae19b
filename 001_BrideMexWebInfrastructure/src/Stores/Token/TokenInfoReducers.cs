/*
 * Builds token state from login claims and resets it on logout. Each claim maps to one field,
 * falling back to the same value the default TokenInfoState uses when the claim is absent.
 */
using BrideMex.Account.Domain.Enums;
namespace BrideMex.Web.Infrastructure.Stores.Token;

public static class TokenInfoReducers
{
    [ReducerMethod]
    public static TokenInfoState ReduceLoginAction(TokenInfoState state, LoginAction action)
    {
        // When several claims share a type, the first one of that type is used.
        var claimDict = action.Claims.GroupBy(a => a.Type).ToDictionary(g => g.Key, g => g.First().Value);
        // A present but malformed is_temp, upn, session_id, user_type or app_id value throws from
        // its Parse call. Because of the short-circuit, is_temp is only parsed when present, so a
        // missing one gives false. Enum names match case-insensitively, so "business" gives
        // UserType.Business.
        var (
            isTemp,
            userId,
            gpn,
            sessionId,
            userType,
            applicationType,
            issuedAt,
            expiresAt,
            issuer) = (
            claimDict.TryGetValue("is_temp", out var isTempStr) && bool.Parse(isTempStr),
            claimDict.TryGetValue("upn", out var userIdStr) ? ulong.Parse(userIdStr) : 0,
            claimDict.TryGetValue("gpn", out var gpnStr) ? gpnStr: string.Empty,
            claimDict.TryGetValue("session_id", out var sessionIdStr) ? Guid.Parse(sessionIdStr) : Guid.Empty,
            claimDict.TryGetValue("user_type", out var userTypeStr) ? Enum.Parse<UserType>(userTypeStr, true) : UserType.User,
            claimDict.TryGetValue("app_id", out var appIdStr) ? Enum.Parse<ApplicationType>(appIdStr, true): ApplicationType.Web,
            claimDict.TryGetValue("parsed_iat", out var issuedAtStr) ? ParseDate(issuedAtStr): DateTime.MinValue,
            claimDict.TryGetValue("parsed_exp", out var expiresAtStr) ? ParseDate(expiresAtStr): DateTime.MinValue,
            claimDict.TryGetValue("iss", out var issuerStr) ? issuerStr : string.Empty
            );

        return new TokenInfoState(
            isTemp,
            userId,
            gpn,
            sessionId,
            userType,
            applicationType,
            issuedAt,
            expiresAt,
            issuer);
    }

    [ReducerMethod]
    public static TokenInfoState ReduceLogoutAction(TokenInfoState state, LogoutAction action)
    {
        // Discards all claim data; UserId 0 then makes IsAuthenticated false.
        return new TokenInfoState();
    }

    /// <summary>
    /// Unparsable date text becomes DateTime.MinValue instead of throwing, the same value used for
    /// a missing date claim.
    /// </summary>
    private static DateTime ParseDate(string date)
    {
        return !DateTime.TryParse(date, out _) ? DateTime.MinValue : DateTime.Parse(date);
    }
}
