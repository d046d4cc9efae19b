/*
 * Links one user id to one subscription id.
 */
namespace BrideMex.Account.Application.Dto.Business;

public class ExtensionSubscriptionDto
{
    public Guid UserId { get; set; }
    public Guid SubscriptionId { get; set; }
}
