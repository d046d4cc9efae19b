/*
 * Action that resets profile state to its empty, unloaded defaults.
 */
namespace BrideMex.Web.Infrastructure.Stores.Profile;

public record CleanupProfileInfoAction();
