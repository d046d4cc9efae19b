/*
 * The user's profile as returned by the service, with the business it belongs to if there is one.
 */
namespace BrideMex.Account.Domain.Models.Profile;

public class ProfileInfoResponse
{
    public string Gpn { get; set; } = string.Empty;
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
    public string Email { get; set; } = string.Empty;
    public string RecoveryEmail { get; set; } = string.Empty;
    public string Phone { get; set; } = string.Empty;
    public string Country { get; set; } = string.Empty;
    /// <summary>
    /// CountryIso2 here is a nullable string, not the CountryIso2 enum, and KycStatus is a string
    /// rather than a KycType.
    /// </summary>
    public string? CountryIso2 { get; set; }
    public string KycStatus { get; set; } = string.Empty;
    public string UserImage { get; set; } = string.Empty;
    /// <summary>
    /// Nullable, so a profile that is not tied to a business carries no business info.
    /// </summary>
    public ProfileBusinessInfoDto? BusinessInfo { get; set; }
}

/// <summary>
/// The business a profile belongs to.
/// </summary>
public record ProfileBusinessInfoDto(Guid Id, string Name, string ExtensionRange, string Subdomain);
