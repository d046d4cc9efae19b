/*
 * Fakes the callback hub by storing the four leg-status handlers in public properties and
 * otherwise doing nothing. Subscribe, Unsubscribe and CreateConnectionAsync finish at once, no
 * code here invokes the handlers, and the connection state comes from FakeHubService.
 */
using BrideMex.Shared.Infrastructure.Services.Hub;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices.Hub;

public class FakeCallbackHubService : FakeHubService, ICallbackHubService
{
    public Func<string, Task>? OnFirstLegStatusChangedAction { get; set; }
    public Func<string, Task>? OnSecondLegStatusChangedAction { get; set; }
    public Func<Task>? OnFirstLegHangupStatusChanged { get; set; }
    public Func<Task>? OnSecondLegHangupStatusChanged { get; set; }

    public Task Subscribe(ulong callbackId)
    {
        return Task.CompletedTask;
    }

    public Task Unsubscribe(ulong callbackId)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Each Configure call replaces the previous handler; a test can fire it by invoking the
    /// property directly.
    /// </summary>
    public void ConfigureOnFirstLegStatusChanged(Func<string, Task> action)
    {
        OnFirstLegStatusChangedAction = action;
    }

    public void ConfigureOnSecondLegStatusChanged(Func<string, Task> action)
    {
        OnSecondLegStatusChangedAction = action;
    }

    public void ConfigureOnFirstLegHangupStatusChanged(Func<Task> action)
    {
        OnFirstLegHangupStatusChanged = action;
    }
    public void ConfigureOnSecondLegHangupStatusChanged(Func<Task> action)
    {
        OnSecondLegHangupStatusChanged = action;
    }

    public ValueTask CreateConnectionAsync()
    {
        return ValueTask.CompletedTask;
    }
}
