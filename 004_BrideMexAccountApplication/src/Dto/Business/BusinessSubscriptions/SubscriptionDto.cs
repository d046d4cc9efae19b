/*
 * Describes one subscription by its id, its original and available user counts, and its start and
 * expiry instants as DateTimeOffset values.
 */
namespace BrideMex.Account.Application.Dto.Business.BusinessSubscriptions
{
    public class SubscriptionDto
    {
        public Guid Id { get; set; }
        public int OriginalUserCount { get; set; }
        public int AvailableUserCount { get; set; }
        public DateTimeOffset StartsAt { get; set; }
        public DateTimeOffset ExpiresAt { get; set; }
    }
}
