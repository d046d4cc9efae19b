namespace BrideMex.Account.Domain.Models.CloudSimCard;

/// <summary>
/// Pushed by the notifications hub when a sent message's status changes.
/// </summary>
public class UpdateMessageStatusNotification
{
}
