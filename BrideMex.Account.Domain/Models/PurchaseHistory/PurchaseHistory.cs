/*
 * Rows of the purchase history list, the details of one purchase, and the filter the list is
 * requested with. Amounts are MoneyModel values, and the balances before and after may be null.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Domain.Models.PurchaseHistory;

public class PurchaseHistoryModel
{
    public DateTime Date { get; set; }
    public string TransactionId { get; set; } = string.Empty;
    public string ExternalReference { get; set; } = string.Empty;
    /// <summary>
    /// Status is free text in the list row, while the details model uses PaymentStatusType, which
    /// is Unknown when not set.
    /// </summary>
    public string Status { get; set; } = string.Empty;
    public MoneyModel Amount { get; set; } = new();
    public string LogoPath { get; set; } = string.Empty;
    public MoneyModel? BalanceBefore { get; set; }
    public MoneyModel? BalanceAfter { get; set; }
    public string PaymentMethod { get; set; } = string.Empty;
}

public class PurchaseHistoryDetailsModel
{
    public PaymentStatusType PaymentStatusName { get; set; }
    public string PaymentMethodName { get; set; } = string.Empty;
    public MoneyModel? BalanceBefore { get; set; }
    public MoneyModel? BalanceAfter { get; set; }
    public MoneyModel Amount { get; set; } = new();
    public string TrxKey { get; set; } = string.Empty;
    public string ReferenceId { get; set; } = string.Empty;
}

public class PurchaseHistoryRequestFilter
{
    /// <summary>
    /// Paging starts at page 1 with 10 items per page, the same defaults as Pagination.
    /// </summary>
    public int PageNumber { get; set; } = 1;
    public int PageSize { get; set; } = 10;
    public DateTime? FromDate { get; set; }
    public DateTime? ToDate { get; set; }
    /// <summary>
    /// A list of strings, so several statuses can be chosen at once; it starts empty.
    /// </summary>
    public List<string> Status { get; set; } = [];
}
