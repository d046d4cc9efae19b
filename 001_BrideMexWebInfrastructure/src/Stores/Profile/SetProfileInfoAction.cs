/*
 * Action record carrying the profile response for the store.
 */
using BrideMex.Account.Domain.Models.Profile;

namespace BrideMex.Web.Infrastructure.Stores.Profile;

public record SetProfileInfoAction(ProfileInfoResponse ProfileInfo);
