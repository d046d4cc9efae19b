using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.PurchaseHistory;

namespace BrideMex.Shared.FakeInfrastructure.FakeData;

public static class PurchaseHistoryFakeData
{
    /// <summary>
    /// Newest first: a 10.00 USD card top-up that took the balance from 0.00 to the fake 10.00, and
    /// an earlier 20.00 USD one that failed and left no balances.
    /// </summary>
    public static List<PurchaseHistoryModel> GetPurchaseHistory() =>
    [
        new()
        {
            Date = new DateTime(2024, 5, 2, 10, 30, 0, DateTimeKind.Utc),
            TransactionId = "TRX-1002",
            ExternalReference = "REF-1002",
            Status = "Succeeded",
            Amount = new MoneyModel { Value = 10.00m, Currency = "USD" },
            BalanceBefore = new MoneyModel { Value = 0.00m, Currency = "USD" },
            BalanceAfter = new MoneyModel { Value = 10.00m, Currency = "USD" },
            PaymentMethod = "Credit Card"
        },
        new()
        {
            Date = new DateTime(2024, 5, 1, 9, 15, 0, DateTimeKind.Utc),
            TransactionId = "TRX-1001",
            ExternalReference = "REF-1001",
            Status = "Failed",
            Amount = new MoneyModel { Value = 20.00m, Currency = "USD" },
            PaymentMethod = "Credit Card"
        }
    ];
}
