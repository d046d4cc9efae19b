// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: account top-up endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IAccountsClient
{
    Task<Response<CheckoutResultDto, AccountsErrorCodes>> CreateTopupInvoiceAsync(CreateTopupInvoiceRequest request);
    Task<Response<OrderIdentifierDto, AccountsErrorCodes>> CreateTopupOrderAsync(CreateTopupOrderRequest request);
}

public class AccountsClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IAccountsClient
{
    public Task<Response<CheckoutResultDto, AccountsErrorCodes>> CreateTopupInvoiceAsync(CreateTopupInvoiceRequest request) =>
        SendAsync<CheckoutResultDto, AccountsErrorCodes>(HttpMethod.Post, "api/v1/accounts/topup-invoice", request);

    public Task<Response<OrderIdentifierDto, AccountsErrorCodes>> CreateTopupOrderAsync(CreateTopupOrderRequest request) =>
        SendAsync<OrderIdentifierDto, AccountsErrorCodes>(HttpMethod.Post, "api/v1/accounts/topup-order", request);
}

public enum AccountsErrorCodes
{
}

public class CreateTopupInvoiceRequest
{
    public int PaymentMethodId { get; set; }
    public decimal Amount { get; set; }
}

public class CreateTopupOrderRequest
{
    public decimal Amount { get; set; }
}
