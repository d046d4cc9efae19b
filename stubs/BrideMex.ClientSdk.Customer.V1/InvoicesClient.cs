// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: invoice endpoint.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IInvoicesClient
{
    Task<Response<CheckoutResultDto, InvoicesErrorCodes>> InvoicesAsync(CreateInvoiceRequest request);
}

public class InvoicesClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IInvoicesClient
{
    public Task<Response<CheckoutResultDto, InvoicesErrorCodes>> InvoicesAsync(CreateInvoiceRequest request) =>
        SendAsync<CheckoutResultDto, InvoicesErrorCodes>(HttpMethod.Post, "api/v1/invoices", request);
}

public enum InvoicesErrorCodes
{
}

public class CreateInvoiceRequest
{
    public List<OrderIdentifierDto> Orders { get; set; } = [];
    public int PaymentMethodId { get; set; }
}
