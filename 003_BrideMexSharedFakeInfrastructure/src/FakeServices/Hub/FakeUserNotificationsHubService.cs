/*
 * Fakes the user notifications hub by keeping four handlers in public properties: new message,
 * message status, SIM card status and activation-time extension. Nothing in the class calls them,
 * so a notification only arrives when code invokes a property itself. Connection state is
 * inherited from FakeHubService.
 */
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.Shared.Infrastructure.Services.Hub;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices.Hub;

public class FakeUserNotificationsHubService : FakeHubService, IUserNotificationsHubService
{
    public Func<InboxMessageNotification, Task>? OnNewMessageReceivedAction { get; set; }
    public Func<UpdateMessageStatusNotification, Task>? OnMessageStatusChangedAction { get; set; }
    public Action<SimCardPortStatusChangeResult>? OnSimCardStatusChanged { get; set; }
    public Action<Guid>? OnSimCardActivationTimeExtended { get; set; }


    /// <summary>
    /// A later Configure call overwrites the earlier handler rather than adding to it.
    /// </summary>
    public void ConfigureOnNewMessageReceived(Func<InboxMessageNotification, Task> action)
    {
        OnNewMessageReceivedAction = action;
    }

    public void ConfigureOnMessageStatusChanged(Func<UpdateMessageStatusNotification, Task> action)
    {
        OnMessageStatusChangedAction = action;
    }

    public void ConfigureOnSimCardStatusChanged(Action<SimCardPortStatusChangeResult> action)
    {
        OnSimCardStatusChanged = action;
    }

    public void ConfigureOnSimCardActivationTimeExtended(Action<Guid> action)
    {
        OnSimCardActivationTimeExtended = action;
    }
}
