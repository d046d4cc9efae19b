using Fluxor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Domain.Models.Profile;

namespace BrideMex.Web.Infrastructure.Stores.Profile;

[FeatureState]
public record ProfileState(
    bool IsForAuthenticatedUser,
    string FirstName,
    string LastName,
    string Email,
    string RecoveryEmail,
    string Phone,
    string Country,
    string CountryIso2,
    string UserImage,
    ProfileState.BusinessInfoState BusinessInfo)
{

    /// <summary>
    /// BusinessInfo starts null, so anything reading it must check HasBusiness or null first.
    /// </summary>
    public ProfileState() : this(false, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, null)
    {
    }

    /// <summary>
    /// True only for a signed-in user whose business has a non-empty id.
    /// </summary>
    public bool HasBusiness => IsForAuthenticatedUser && BusinessInfo != null && BusinessInfo.Id != Guid.Empty;

    public string FormattedPhoneNumber => PhoneUtil.ToPhoneNumberFormat(Phone);

    public record BusinessInfoState(
        Guid Id,
        string Name,
        uint ExtensionFrom,
        uint ExtensionTo,
        string Subdomain)
    {
        /// <summary>
        /// Both bounds are inclusive; with From 100 and To 199, extensions 100 and 199 both pass.
        /// </summary>
        public bool IsExtensionIncluded(uint extension) => ExtensionFrom <= extension && extension <= ExtensionTo;
    }
}
