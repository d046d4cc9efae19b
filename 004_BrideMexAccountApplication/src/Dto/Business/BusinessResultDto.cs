/*
 * Holds a business id, a nullable free-subscription id and an integer free-user count.
 */
namespace BrideMex.Account.Application.Dto.Business;

public class BusinessResultDto
{
    public Guid BusinessId { get; set; }
    public Guid? FreeSubscriptionId { get; set; }
    public int FreeUserCount { get; set; }
}
