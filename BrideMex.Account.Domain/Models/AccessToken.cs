using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Domain.Models;

/// <summary>
/// What an access token's claims say, read without validating the token.
/// </summary>
public class AccessToken
{
    public DateTime ExpireAt { get; set; }
    public DateTime IssuedAt { get; set; }
    public ulong UserId { get; set; }
    public bool IsTemp { get; set; }
    public string Gpn { get; set; } = string.Empty;
    public UserType UserType { get; set; }
    public string Issuer { get; set; } = string.Empty;
    public string SessionId { get; set; } = string.Empty;
}
