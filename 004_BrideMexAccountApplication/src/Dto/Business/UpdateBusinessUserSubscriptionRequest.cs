/*
 * Batch of user-to-subscription pairs for one business; Items defaults to an empty list.
 */
namespace BrideMex.Account.Application.Dto.Business;

public class UpdateBusinessUserSubscriptionRequest
{
    public Guid BusinessId { get; set; }

    public ICollection<ExtensionSubscriptionDto> Items { get; set; } = new List<ExtensionSubscriptionDto>();
}
