// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: payment method list endpoint.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IPaymentMethodsClient
{
    Task<Response<ListResultDto<PaymentMethodDto>, PaymentMethodsErrorCodes>> PaymentMethodsAsync();
}

public class PaymentMethodsClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IPaymentMethodsClient
{
    public Task<Response<ListResultDto<PaymentMethodDto>, PaymentMethodsErrorCodes>> PaymentMethodsAsync() =>
        SendAsync<ListResultDto<PaymentMethodDto>, PaymentMethodsErrorCodes>(HttpMethod.Get, "api/v1/payment-methods");
}

public enum PaymentMethodsErrorCodes
{
}

public class PaymentMethodDto
{
    public int Id { get; set; }
    public string DisplayTitle { get; set; }
    public string Currency { get; set; }
    public decimal MinAmount { get; set; }
    public decimal MaxAmount { get; set; }
    /// <summary>Preset amounts, each a whole number as text.</summary>
    public List<string> Amounts { get; set; }
    public bool Enabled { get; set; }
    public byte[]? Icon { get; set; }
    public string Provider { get; set; }
    public string Country { get; set; }
    public string CountryIcon { get; set; }
}
