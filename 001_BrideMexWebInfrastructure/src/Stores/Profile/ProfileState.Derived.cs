/*
 * Computed profile properties derived from stored state: business presence, a formatted phone, and
 * extension range checks.
 */
using Fluxor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Domain.Models.Profile;

namespace BrideMex.Web.Infrastructure.Stores.Profile;

public partial record ProfileState
{
    /// <summary>
    /// A profile is only loaded for a signed-in user.
    /// </summary>
    public bool IsForAuthenticatedUser => Loaded;

    /// <summary>
    /// A business counts only with a non-empty Guid id.
    /// </summary>
    public bool HasBusiness => IsForAuthenticatedUser && BusinessInfo != null && BusinessInfo.Id != Guid.Empty;

    public string FormattedPhoneNumber => PhoneUtil.ToPhoneNumberFormat(Phone);

    public partial record BusinessInfoState
    {
        /// <summary>
        /// Both bounds are inclusive: with 100–199, 100 and 199 match, 200 doesn't.
        /// </summary>
        public bool IsExtensionIncluded(uint extension) => ExtensionFrom <= extension && extension <= ExtensionTo;
    }
}
