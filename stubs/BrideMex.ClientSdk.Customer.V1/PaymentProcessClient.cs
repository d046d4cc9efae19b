// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: purchase history endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IPaymentProcessClient
{
    Task<Response<GetPurchaseHistoryResult, PaymentProcessErrorCodes>> GetPurchaseHistoryAsync(DateTimeOffset? fromDate,
        DateTimeOffset? toDate, IEnumerable<string>? statuses, IEnumerable<string>? paymentMethods, int? pageSize, int? pageNumber);
    Task<Response<PurchaseDetailsResult, PaymentProcessErrorCodes>> DetailsAsync(string transactionId);
}

public class PaymentProcessClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IPaymentProcessClient
{
    public Task<Response<GetPurchaseHistoryResult, PaymentProcessErrorCodes>> GetPurchaseHistoryAsync(DateTimeOffset? fromDate,
        DateTimeOffset? toDate, IEnumerable<string>? statuses, IEnumerable<string>? paymentMethods, int? pageSize, int? pageNumber) =>
        SendAsync<GetPurchaseHistoryResult, PaymentProcessErrorCodes>(HttpMethod.Get, Query("api/v1/payment-process/purchase-history",
            (nameof(fromDate), fromDate), (nameof(toDate), toDate), (nameof(statuses), statuses),
            (nameof(paymentMethods), paymentMethods), (nameof(pageSize), pageSize), (nameof(pageNumber), pageNumber)));

    public Task<Response<PurchaseDetailsResult, PaymentProcessErrorCodes>> DetailsAsync(string transactionId) =>
        SendAsync<PurchaseDetailsResult, PaymentProcessErrorCodes>(HttpMethod.Get, $"api/v1/payment-process/{Segment(transactionId)}/details");
}

public enum PaymentProcessErrorCodes
{
}

public enum PaymentStatus
{
    Succeeded,
    Failed
}

public class GetPurchaseHistoryResult
{
    public int TotalCount { get; set; }
    public List<PurchaseHistoryItemDto> Items { get; set; } = [];
}

public class PurchaseHistoryItemDto
{
    public DateTimeOffset Date { get; set; }
    public string TransactionId { get; set; }
    public string ExternalReference { get; set; }
    public PaymentStatus Status { get; set; }
    public MoneyDto Amount { get; set; }
    public string? LogoPath { get; set; }
    public MoneyDto? BalanceBefore { get; set; }
    public MoneyDto? BalanceAfter { get; set; }
    public string? PaymentMethod { get; set; }
}

public class PurchaseDetailsResult
{
    public PaymentStatus PaymentStatusName { get; set; }
    public string PaymentMethodName { get; set; }
    public MoneyDto? BalanceBefore { get; set; }
    public MoneyDto? BalanceAfter { get; set; }
    public MoneyDto Amount { get; set; }
    public string TrxKey { get; set; }
    public string ReferenceId { get; set; }
}
