/*
 * Keeps push-notification status as an in-memory flag on each instance: Active sets it, Disable
 * clears it and GetStatus reports it. showGuide has no effect and nothing is persisted.
 */
using BrideMex.Account.Application.Services;

namespace BrideMex.Web.Infrastructure.Services;

public class DesktopPushNotificationService : IPushNotificationService
{
    private bool _isActive = false;

    public Task Active(bool showGuide = false)
    {
        _isActive = true;
        return Task.CompletedTask;
    }

    public Task<bool> GetStatus()
    {
        return Task.FromResult(_isActive);
    }

    public Task Disable()
    {
        _isActive = false;
        return Task.CompletedTask;
    }
}
