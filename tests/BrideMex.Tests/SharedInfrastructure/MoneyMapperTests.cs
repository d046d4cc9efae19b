/*
 * Checks that mapping a money model to its mapped type and back keeps the currency and all three
 * decimal places.
 */
using BrideMex.Account.Domain.Models;
using BrideMex.Shared.Infrastructure.Mapper;

namespace BrideMex.Tests.SharedInfrastructure;

public class MoneyMapperTests
{
    [Fact]
    public void Map_CopiesCurrencyAndValueBothWays()
    {
        var back = new MoneyModel { Currency = "EUR", Value = 12.345m }.Map().Map();
        Assert.Equal(("EUR", 12.345m), (back.Currency, back.Value));
    }
}
