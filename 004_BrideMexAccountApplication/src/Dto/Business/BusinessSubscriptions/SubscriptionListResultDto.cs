/*
 * Wraps subscriptions in Items, which defaults to an empty list so a new instance never holds
 * null.
 */
namespace BrideMex.Account.Application.Dto.Business.BusinessSubscriptions
{
    public class SubscriptionListResultDto
    {
        public IEnumerable<SubscriptionDto> Items { get; set; } = new List<SubscriptionDto>();
    }
}
