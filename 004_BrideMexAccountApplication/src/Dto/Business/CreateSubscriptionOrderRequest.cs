/*
 * Subscription order request naming a business, a plan, a user count and user ids, which start
 * null.
 */
namespace BrideMex.Account.Application.Dto.Business;

public class CreateSubscriptionOrderRequest
{
    public Guid BusinessId { get; set; }
    public Guid PlanId { get; set; }
    public int UserCount { get; set; }
    public ICollection<Guid> UserIds { get; set; }
}
