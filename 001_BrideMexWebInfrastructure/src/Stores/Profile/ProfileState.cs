using BusinessInfoState = BrideMex.Web.Infrastructure.Stores.Profile.ProfileState.BusinessInfoState;

namespace BrideMex.Web.Infrastructure.Stores.Profile;

/// <summary>
/// Loaded stays false until a profile has been set, which tells an empty profile apart from one not
/// yet fetched.
/// </summary>
[FeatureState]
public partial record ProfileState(bool Loaded, string? FirstName, string? LastName, string Email, string? RecoveryEmail,
    string Phone, string? Country, string? CountryIso2, string? UserImage, BusinessInfoState? BusinessInfo)
{
    /// <summary>
    /// Email and Phone are non-nullable, so they default to empty strings rather than null.
    /// </summary>
    public ProfileState()
        : this(Loaded: false, FirstName: null, LastName: null, Email: string.Empty, RecoveryEmail: null, Phone: string.Empty,
            Country: null, CountryIso2: null, UserImage: null, BusinessInfo: null)
    {
    }

    /// <summary>
    ///     User business info
    /// </summary>
    /// <param name="Id">Gets or sets the business identifier for the user.</param>
    /// <param name="Name">Gets or sets the name of the business.</param>
    /// <param name="ExtensionFrom">Gets or sets the start of the extension range for the business.</param>
    /// <param name="ExtensionTo">Gets or sets the end of the extension range for the business.</param>
    /// <param name="Subdomain">Gets or sets the subdomain for the business.</param>
    public partial record BusinessInfoState(Guid Id, string Name, uint ExtensionFrom, uint ExtensionTo, string Subdomain);
}
