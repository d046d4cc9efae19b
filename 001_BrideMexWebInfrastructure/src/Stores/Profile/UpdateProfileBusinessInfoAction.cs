/*
 * Action carrying a business's id, name, extension range and subdomain.
 */
namespace BrideMex.Web.Infrastructure.Stores.Profile;

public record UpdateProfileBusinessInfoAction(Guid Id, string Name, string ExtensionRange, string Subdomain);
