/*
 * Stands in for order storage and the plan catalogue. AddOrder records each order's price and
 * quantity in a static dictionary that lasts for the life of the process and is shared by all
 * callers, and GetOrder reads them back by the id that AddOrder returned. The subscription plans
 * are a fixed pair, built fresh on each call.
 */
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.Business;

public static class BusinessOrdersFakeData
{
    /// <summary>
    /// The price and quantity each created order was created with, by its own id.
    /// </summary>
    static readonly Dictionary<Guid, (decimal Price, int Quantity)> _orders = new();

    public static OrderIdentifierDto AddOrder(OrderType type, decimal price, int quantity)
    {
        // A new Guid per order, so adding the same price and quantity twice gives two separate
        // entries.
        var id = Guid.NewGuid();
        _orders[id] = (price, quantity);
        return new OrderIdentifierDto { Id = id, Type = type };
    }

    /// <summary>
    /// An order this fake did not create is priced at zero.
    /// </summary>
    public static (decimal Price, int Quantity) GetOrder(Guid id) => _orders.GetValueOrDefault(id);

    public static IEnumerable<SubscriptionPlanDto> GetSubscriptionPlans()
    {
        return new List<SubscriptionPlanDto>
        {
            new()
            {
                // Fixed ids let callers match a plan across calls. At 5 per month, twelve months
                // cost 60 against the annual 50, a difference of two monthly payments.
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
