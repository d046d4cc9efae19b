/*
 * Subscription plan listing; its string fields default to empty and Price to a new MoneyDto, so
 * none of them start null.
 */
namespace BrideMex.Account.Application.Dto.Business;

public class SubscriptionPlanDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public MoneyDto Price { get; set; } = new();
    public int MonthCount { get; set; }
    public string Description { get; set; } = string.Empty;
}
