/*
 * Hub contract for callbacks: subscribes or unsubscribes by callback id. It registers handlers for
 * status changes and hangups on each of two legs.
 */
namespace BrideMex.Shared.Infrastructure.Services.Hub;

public interface ICallbackHubService : IHubService
{
    Task Subscribe(ulong callbackId);

    Task Unsubscribe(ulong callbackId);

    void ConfigureOnFirstLegStatusChanged(Func<string, Task> action);

    void ConfigureOnSecondLegStatusChanged(Func<string, Task> action);

    void ConfigureOnFirstLegHangupStatusChanged(Func<Task> action);

    void ConfigureOnSecondLegHangupStatusChanged(Func<Task> action);

    ValueTask CreateConnectionAsync();
}
