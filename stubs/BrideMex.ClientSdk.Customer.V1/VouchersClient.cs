// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: top-up voucher endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IVouchersClient
{
    Task<Response<TopupVoucherResult, VouchersErrorCodes>> TopupAsync(TopupVoucherRequest request);
    Task<Response<GetExecutedVouchersResult, VouchersErrorCodes>> VouchersAsync(int? pageNumber, int? pageSize);
}

public class VouchersClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IVouchersClient
{
    private const string Path = "api/v1/vouchers";

    public Task<Response<TopupVoucherResult, VouchersErrorCodes>> TopupAsync(TopupVoucherRequest request) =>
        SendAsync<TopupVoucherResult, VouchersErrorCodes>(HttpMethod.Post, Path + "/topup", request);

    public Task<Response<GetExecutedVouchersResult, VouchersErrorCodes>> VouchersAsync(int? pageNumber, int? pageSize) =>
        SendAsync<GetExecutedVouchersResult, VouchersErrorCodes>(HttpMethod.Get,
            Query(Path, (nameof(pageNumber), pageNumber), (nameof(pageSize), pageSize)));
}

public enum VouchersErrorCodes
{
}

public class TopupVoucherRequest
{
    public string VoucherCode { get; set; }
}

public class TopupVoucherResult
{
    public string BaseCurrency { get; set; }
    public decimal VoucherAmount { get; set; }
    public string VoucherCurrency { get; set; }
    public decimal ExchangeRate { get; set; }
    public decimal BalanceBeforeBaseCurrency { get; set; }
    public decimal BalanceAfterBaseCurrency { get; set; }
    public decimal BalanceBeforeVoucherCurrency { get; set; }
    public decimal BalanceAfterVoucherCurrency { get; set; }
}

public class GetExecutedVouchersResult
{
    public int TotalCount { get; set; }
    public List<ExecutedVoucherDto> Items { get; set; } = [];
}

public class ExecutedVoucherDto
{
    public string Serial { get; set; }
    public decimal Credit { get; set; }
    public string Currency { get; set; }
    public DateTimeOffset UsedDate { get; set; }
}
