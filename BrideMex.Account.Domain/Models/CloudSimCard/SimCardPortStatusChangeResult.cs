namespace BrideMex.Account.Domain.Models.CloudSimCard;

/// <summary>
/// Pushed by the notifications hub when a SIM card port's status changes.
/// </summary>
public class SimCardPortStatusChangeResult
{
}
