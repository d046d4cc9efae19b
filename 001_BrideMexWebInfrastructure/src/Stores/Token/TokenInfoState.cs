/*
 * Holds identity and session data taken from token claims, with derived flags for authentication
 * and business role.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Web.Infrastructure.Stores.Token;

[FeatureState]
public record TokenInfoState(
    bool IsTemp,
    ulong UserId,
    string Gpn,
    Guid SessionId,
    UserType UserType,
    ApplicationType ApplicationType,
    DateTime IssuedAt,
    DateTime ExpiresAt,
    string Issuer)
{
    // Computed property to check if the user is authenticated
    public bool IsAuthenticated => UserId != 0;
    /// <summary>
    /// UserType holds one value, so at most one of these two business flags is true.
    /// </summary>
    public bool IsBusinessOwner => UserType == UserType.Business;
    public bool IsBusinessUser => UserType == UserType.BusinessUser;
    /// <summary>
    /// Defaults describe a signed-out user: UserId 0 makes IsAuthenticated false.
    /// </summary>
    public TokenInfoState() 
        : this(
            IsTemp: false, 
            UserId: 0, 
            Gpn: string.Empty,
            SessionId: Guid.Empty,
            UserType: UserType.User,
            ApplicationType: ApplicationType.Web,
            IssuedAt: DateTime.MinValue,
            ExpiresAt: DateTime.MinValue,
            Issuer: string.Empty)
    {
    }
}
