/*
 * Action that clears token information back to the signed-out defaults.
 */
namespace BrideMex.Web.Infrastructure.Stores.Token;

public record LogoutAction();
