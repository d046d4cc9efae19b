// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: referral commission endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface ICommissionsClient
{
    Task<Response<CommissionStatisticsResult, CommissionsErrorCodes>> StatisticsAsync();
    Task<Response<ListResultDto<CommissionDto>, CommissionsErrorCodes>> CommissionsAsync(DateTimeOffset? fromDate,
        DateTimeOffset? toDate, string? invoiceId, Guid? invitationCodeId, int? pageSize, int? pageNumber);
    Task<Response<PagedListResultDto<WithdrawalDto>, CommissionsErrorCodes>> WithdrawalsAsync(DateTimeOffset? fromDate,
        DateTimeOffset? toDate, WithdrawStatus? status, int? pageSize, int? pageNumber);
    Task<Response<object, CommissionsErrorCodes>> WithdrawAsync(WithdrawCommissionsRequest request);
    Task<Response<CommissionSettingResponse, CommissionsErrorCodes>> SettingsAsync();
}

public class CommissionsClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), ICommissionsClient
{
    private const string Path = "api/v1/commissions";

    public Task<Response<CommissionStatisticsResult, CommissionsErrorCodes>> StatisticsAsync() =>
        SendAsync<CommissionStatisticsResult, CommissionsErrorCodes>(HttpMethod.Get, Path + "/statistics");

    public Task<Response<ListResultDto<CommissionDto>, CommissionsErrorCodes>> CommissionsAsync(DateTimeOffset? fromDate,
        DateTimeOffset? toDate, string? invoiceId, Guid? invitationCodeId, int? pageSize, int? pageNumber) =>
        SendAsync<ListResultDto<CommissionDto>, CommissionsErrorCodes>(HttpMethod.Get, Query(Path,
            (nameof(fromDate), fromDate), (nameof(toDate), toDate), (nameof(invoiceId), invoiceId),
            (nameof(invitationCodeId), invitationCodeId), (nameof(pageSize), pageSize), (nameof(pageNumber), pageNumber)));

    public Task<Response<PagedListResultDto<WithdrawalDto>, CommissionsErrorCodes>> WithdrawalsAsync(DateTimeOffset? fromDate,
        DateTimeOffset? toDate, WithdrawStatus? status, int? pageSize, int? pageNumber) =>
        SendAsync<PagedListResultDto<WithdrawalDto>, CommissionsErrorCodes>(HttpMethod.Get, Query(Path + "/withdrawals",
            (nameof(fromDate), fromDate), (nameof(toDate), toDate), (nameof(status), status),
            (nameof(pageSize), pageSize), (nameof(pageNumber), pageNumber)));

    public Task<Response<object, CommissionsErrorCodes>> WithdrawAsync(WithdrawCommissionsRequest request) =>
        SendAsync<object, CommissionsErrorCodes>(HttpMethod.Post, Path + "/withdraw", request);

    public Task<Response<CommissionSettingResponse, CommissionsErrorCodes>> SettingsAsync() =>
        SendAsync<CommissionSettingResponse, CommissionsErrorCodes>(HttpMethod.Get, Path + "/settings");
}

public enum CommissionsErrorCodes
{
}

/// <summary>Read into the app's withdraw status by name.</summary>
public enum WithdrawStatus
{
    Pending,
    Confirming,
    Confirmed,
    Completed,
    Rejected
}

public class CommissionStatisticsResult
{
    public MoneyDto TotalAmount { get; set; }
    public MoneyDto YesterdayAmount { get; set; }
    public int FriendSignedUp { get; set; }
    public MoneyDto ReceivableAmount { get; set; }
}

public class CommissionDto
{
    public string MaskedInvoiceId { get; set; }
    public DateTimeOffset InvoiceDate { get; set; }
    public MoneyDto InvoiceTotalInUserCurrency { get; set; }
    public MoneyDto CommissionAmountInUserCurrency { get; set; }
    public double YouCommissionPercent { get; set; }
}

public class WithdrawalDto
{
    public DateTimeOffset RequestDate { get; set; }
    public string WalletAddress { get; set; }
    public string? TransactionHash { get; set; }
    public MoneyDto AmountInUserCurrency { get; set; }
    public WithdrawStatus Status { get; set; }
}

public class WithdrawCommissionsRequest
{
    public decimal Amount { get; set; }
    public string WalletAddress { get; set; }
}

public class CommissionSettingResponse
{
    public MoneyDto NetworkFee { get; set; }
    public MoneyDto MinimumAmount { get; set; }
    public MoneyDto NetworkFeeInUserCurrency { get; set; }
    public MoneyDto MinimumAmountInUserCurrency { get; set; }
    public string ShortUrl { get; set; }
}
