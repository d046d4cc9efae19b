using BrideMex.Account.Domain.Models.Payment;

namespace BrideMex.Shared.FakeInfrastructure.FakeData;

public static class PaymentMethodFakeData
{
    /// <summary>
    /// Two enabled methods: a card in USD and a bank transfer in EUR, each with its preset amounts
    /// inside its limits.
    /// </summary>
    public static Task<List<PaymentMethod>> GetPaymentMethods() => Task.FromResult(new List<PaymentMethod>
    {
        new()
        {
            PaymentMethodId = 1,
            DisplayTitle = "Credit Card",
            Currency = "USD",
            MinAmount = 5,
            MaxAmount = 500,
            Amounts = [10, 20, 50],
            Enabled = true,
            Provider = "Card",
            Country = "US"
        },
        new()
        {
            PaymentMethodId = 2,
            DisplayTitle = "Bank Transfer",
            Currency = "EUR",
            MinAmount = 10,
            MaxAmount = 1000,
            Amounts = [20, 50, 100],
            Enabled = true,
            Provider = "Bank",
            Country = "NL"
        }
    });
}
