namespace BrideMex.Account.Application.Services;

/// <summary>
/// Service for push notification.
/// </summary>
public interface IPushNotificationService
{
    /// <summary>
    /// Activates the push notification.
    /// </summary>
    Task Active(bool showGuide= false);
    
    /// <summary>
    /// Gets the status of the push notification.
    /// </summary>
    /// <returns>True if the push notification is enabled, otherwise false.</returns>
    Task<bool> GetStatus();
    
    /// <summary>
    /// Disables the push notification.
    /// </summary>
    Task Disable();
}
