/*
 * Action carrying a new first and last name for the profile.
 */
namespace BrideMex.Web.Infrastructure.Stores.Profile;

public record UpdateProfileInfoAction(string FistName, string LastName);
