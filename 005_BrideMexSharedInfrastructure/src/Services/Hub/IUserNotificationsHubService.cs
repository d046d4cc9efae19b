/*
 * Hub contract for user notifications: registers handlers for new inbox messages, message status
 * updates, SIM card port status changes and extended SIM activation times. The SIM handlers are
 * synchronous Actions.
 */
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.CloudSimCard;

namespace BrideMex.Shared.Infrastructure.Services.Hub;

public interface IUserNotificationsHubService : IHubService
{
    void ConfigureOnNewMessageReceived(Func<InboxMessageNotification, Task> action);

    void ConfigureOnMessageStatusChanged(Func<UpdateMessageStatusNotification, Task> action);

    void ConfigureOnSimCardStatusChanged(Action<SimCardPortStatusChangeResult> action);
    
    void ConfigureOnSimCardActivationTimeExtended(Action<Guid> action);
}
