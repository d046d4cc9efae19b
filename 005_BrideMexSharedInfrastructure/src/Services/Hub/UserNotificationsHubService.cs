/*
 * SignalR client for the "user-notifications" hub. Callers can attach one handler each for new
 * inbox messages, message status changes, SIM card status changes and SIM activation time
 * extensions. Handlers can be configured only after InitializeAsync has created the connection.
 */
using Microsoft.AspNetCore.SignalR.Client;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.CloudSimCard;

namespace BrideMex.Shared.Infrastructure.Services.Hub;

public  class UserNotificationsHubService : HubServiceBase, IUserNotificationsHubService
{
    public UserNotificationsHubService(IHubConnectionFactory hubConnectionFactory) : base(hubConnectionFactory)
    {
    }

    public void ConfigureOnNewMessageReceived(Func<InboxMessageNotification, Task> action)
    {
        // Each Configure method removes the handlers for its method name before adding the new
        // one, so calling it again replaces the callback instead of adding a second one.
        HubConnection.Remove("OnNewMessageReceived");
        HubConnection.On("OnNewMessageReceived", action);
    }

    public void ConfigureOnMessageStatusChanged(Func<UpdateMessageStatusNotification, Task> action)
    {
        HubConnection.Remove("OnMessageStatusChanged");
        HubConnection.On("OnMessageStatusChanged", action);
    }

    public void ConfigureOnSimCardStatusChanged(Action<SimCardPortStatusChangeResult> action)
    {
        HubConnection.Remove("OnSimCardStatusChanged");
        HubConnection.On("OnSimCardStatusChanged", action);
    }

    public void ConfigureOnSimCardActivationTimeExtended(Action<Guid> action)
    {
        HubConnection.Remove("OnSimCardActivationTimeExtended");
        HubConnection.On("OnSimCardActivationTimeExtended", action);
    }

    public override ValueTask CreateConnectionAsync()
    {
        CreateConnection("user-notifications");
        return ValueTask.CompletedTask;
    }
}
