/*
 * Turns profile actions into new profile states: a full load, a reset, a name edit and a business
 * edit. Each reducer returns a fresh record, either built from scratch or copied with `with`, so
 * the incoming state object is left unchanged. Business extension ranges arrive as one value and
 * are split through StringUtil into separate from and to numbers.
 */
using BrideMex.Account.Application.Common.Utilities;

namespace BrideMex.Web.Infrastructure.Stores.Profile;

public static class ProfileReducers
{
    [ReducerMethod]
    public static ProfileState ReduceSetAction(ProfileState state, SetProfileInfoAction action)
    {
        // Stays null when the payload has no business part, so the resulting state then carries no
        // business info.
        ProfileState.BusinessInfoState? businessInfo = null;
        if (action.ProfileInfo?.BusinessInfo is not null)
        {
            var (extensionFrom, extensionTo)
                = StringUtil.ExtractExtensionRange(action.ProfileInfo.BusinessInfo.ExtensionRange);

            businessInfo = new ProfileState.BusinessInfoState(
                Id: action.ProfileInfo.BusinessInfo.Id,
                Name: action.ProfileInfo.BusinessInfo.Name,
                ExtensionFrom: extensionFrom,
                ExtensionTo: extensionTo,
                Subdomain: action.ProfileInfo.BusinessInfo.Subdomain);
        }
        
        // A null payload yields the default state, with Loaded false, rather than a partly filled
        // one; the previous state is ignored either way.
        return action.ProfileInfo is not null
            ? new ProfileState(
                Loaded: true,
                FirstName: action.ProfileInfo.FirstName,
                LastName: action.ProfileInfo.LastName,
                Email: action.ProfileInfo.Email,
                RecoveryEmail: action.ProfileInfo.RecoveryEmail,
                Phone: action.ProfileInfo.Phone,
                Country: action.ProfileInfo.Country,
                CountryIso2: action.ProfileInfo.CountryIso2,
                UserImage: action.ProfileInfo.UserImage,
                BusinessInfo: businessInfo
            ) 
            : new ProfileState();
    }

    [ReducerMethod]
    public static ProfileState ReduceCleanupAction(ProfileState state, CleanupProfileInfoAction action)
    {
        return new ProfileState();
    }

    /// <summary>
    /// Only the two names change; Loaded, contact and business fields carry over from the current
    /// state.
    /// </summary>
    [ReducerMethod]
    public static ProfileState ReduceUpdateAction(ProfileState state, UpdateProfileInfoAction action)
    {
        return state with
        {
            FirstName = action.FistName,
            LastName = action.LastName
        };
    }

    /// <summary>
    /// Replaces the whole business record, creating one even if the state had none.
    /// </summary>
    [ReducerMethod]
    public static ProfileState ReduceUpdateBusinessAction(ProfileState state, UpdateProfileBusinessInfoAction action)
    {
        var (extensionFrom, extensionTo)
            = StringUtil.ExtractExtensionRange(action.ExtensionRange);

        return state with
        {
            BusinessInfo = new ProfileState.BusinessInfoState(
                Id: action.Id,
                Name: action.Name,
                ExtensionFrom: extensionFrom,
                ExtensionTo: extensionTo,
                Subdomain: action.Subdomain)
        };
    }
}
