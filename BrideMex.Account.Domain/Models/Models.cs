namespace BrideMex.Account.Domain.Models;

public class MoneyModel
{
    public decimal Value { get; set; }
    public string Currency { get; set; } = string.Empty;
}

/// <summary>
/// The browser's name and version and the operating system, as the page's script reports them.
/// </summary>
public record UserAgentInformation(string Name, string Version, string OperatingSystem);

/// <summary>
/// Sign-in credentials.
/// </summary>
public class Authentication
{
    public string Username { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
}

/// <summary>
/// An e-mail proved by an external sign-in provider's token, with the names it gave.
/// </summary>
public class ExternalEmail
{
    public string Token { get; set; } = string.Empty;
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
}

public class AccessTokenRenewal
{
    public string AccessToken { get; set; } = string.Empty;
    public string RefreshToken { get; set; } = string.Empty;
}
