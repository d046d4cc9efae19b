namespace BrideMex.Account.Domain.Models;

/// <summary>
/// Lifetime, temp flag and issuer of a temporary token.
/// </summary>
public class TemporaryTokenModel
{
    public DateTime ExpireAt { get; set; }
    public DateTime IssuedAt { get; set; }
    public bool IsTemp { get; set; }
    public string Issuer { get; set; } = string.Empty;
}
