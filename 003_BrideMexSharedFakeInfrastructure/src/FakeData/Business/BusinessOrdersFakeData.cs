using BrideMex.Account.Application.Dto.Business;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.Business;

public static class BusinessOrdersFakeData
{
    /// <summary>
    /// The annual price of 50 is 10 less than twelve months at 5, matching the "two months free"
    /// description.
    /// </summary>
    public static IEnumerable<SubscriptionPlanDto> GetSubscriptionPlans()
    {
        return new List<SubscriptionPlanDto>
        {
            new()
            {
                // The two plan Ids differ only in their last digit.
                Id = Guid.Parse("00314a0a-71b5-46fe-b075-238f1f35d887"),
                Name = "Monthly Plan",
                Price = new MoneyDto
                {
                    Currency = "USD",
                    Value = 5
                },
                MonthCount = 1,
                Description = "You can renew the implant every month"
            },
            new()
            {
                Id = Guid.Parse("00314a0a-71b5-46fe-b075-238f1f35d886"),
                Name = "Annual Plan",
                Price = new MoneyDto
                {
                    Currency = "USD",
                    Value = 50
                },
                MonthCount = 12,
                Description = "Two months free by choosing the annual plan"
            }
        };
    }
}
