using BrideMex.Account.Domain.Enums;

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

public class PhoneBookItem
{
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
    public string FullName => $"{FirstName} {LastName}";
    public string? ImageUrl { get; set; }
    public List<PhoneNumberItem?> PhoneItems { get; set; } = [];
}

public class PhoneNumberItem
{
    public string Type { get; set; } = string.Empty;
    public string Number { get; set; } = string.Empty;
}

/// <summary>
/// The parts of a signed-in user's access token the app reads.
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

public class TemporaryTokenModel
{
    public DateTime ExpireAt { get; set; }
    public DateTime IssuedAt { get; set; }
    public bool IsTemp { get; set; }
    public string Issuer { get; set; } = string.Empty;
}

/// <summary>
/// An SMS that arrived on one of the user's numbers.
/// </summary>
public class InboxMessageNotification
{
    public long DidId { get; set; }
    public Guid ConversationId { get; set; }
    public string From { get; set; } = string.Empty;
    public string Text { get; set; } = string.Empty;
    public DateTime Time { get; set; }
}

public class UpdateMessageStatusNotification
{
}

/// <summary>
/// Where the user's IP address places them, and the number format used there.
/// </summary>
public class UserGeoIpModel(string firstNumberTemplateCode, string countryCode, string countryName, string countryCallingCode)
{
    public string FirstNumberTemplateCode { get; } = firstNumberTemplateCode;
    public string CountryCode { get; } = countryCode;
    public string CountryName { get; } = countryName;
    public string CountryCallingCode { get; } = countryCallingCode;
}

/// <summary>
/// An audio output the browser reports.
/// </summary>
public class MediaDevice
{
    public string DeviceId { get; set; } = string.Empty;
    public string Label { get; set; } = string.Empty;
}

public class CountryModel
{
    public uint Id { get; set; }
    public string Code { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Flag { get; set; } = string.Empty;
    public string RegionCode { get; set; } = string.Empty;
    public IEnumerable<string> CountryCodes { get; set; } = [];

    /// <summary>The text an autocomplete shows for the chosen country.</summary>
    public override string ToString() => Name;
}

/// <summary>
/// One choice of a checkbox table filter.
/// </summary>
public class CheckboxTableFilterModel
{
    public string Value { get; set; } = string.Empty;
    public string Text { get; set; } = string.Empty;
    public string? ImageUrl { get; set; }
}

/// <summary>
/// What a toast shows; a VisibleDuration of 0 keeps it until closed.
/// </summary>
public class ToastModel
{
    public AlertType Severity { get; set; } = AlertType.Information;
    public string Icon { get; set; } = string.Empty;
    public string Title { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string Class { get; set; } = string.Empty;
    public bool HasClose { get; set; } = true;
    public string CloseLabel { get; set; } = string.Empty;
    public string ActionLabel { get; set; } = string.Empty;
    public Action? Action { get; set; }
    public string Position { get; set; } = string.Empty;
    public int VisibleDuration { get; set; }
}
