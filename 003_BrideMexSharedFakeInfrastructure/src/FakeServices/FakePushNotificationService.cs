/*
 * Simulates push notifications as a no-op: activating and disabling complete at once, and the
 * status is false even after Active is called.
 */
using BrideMex.Account.Application.Services;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakePushNotificationService : IPushNotificationService
{
    public Task Active(bool showGuide = false)
    {
        return Task.CompletedTask;
    }

    public Task<bool> GetStatus()
    {
        return Task.FromResult(false);
    }

    public Task Disable()
    {
        return Task.CompletedTask;
    }
}
