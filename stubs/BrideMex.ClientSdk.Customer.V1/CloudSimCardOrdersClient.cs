// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: cloud SIM card catalogue and ordering endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface ICloudSimCardOrdersClient
{
    Task<Response<OrderIdentifierDto, CloudSimCardOrdersErrorCodes>> ProceedOrderAsync(CreateCsOrdersRequest request);
    Task<Response<PagedListResultDto<CarrierPlanDto>, CloudSimCardOrdersErrorCodes>> CarrierPlansAsync(bool? originalCurrency);
    Task<Response<PagedListResultDto<CloudSimCardDto>, CloudSimCardOrdersErrorCodes>> SimCardsAsync(bool? originalCurrency,
        int? pageNumber, int? pageSize, IEnumerable<string>? country, IEnumerable<string>? carrier, string? number, string? numberFilterType);
    Task<Response<GetCsSimCardPriceDetailsResult, CloudSimCardOrdersErrorCodes>> PriceDetailsAsync(GetCsSimCardPriceDetailsRequest request);
    Task<Response<CheckoutResultDto, CloudSimCardOrdersErrorCodes>> CreateInvoiceAsync(CreateCsInvoiceRequest request);
    Task<Response<CsOrderOptionsDto, CloudSimCardOrdersErrorCodes>> OptionsAsync();
}

public class CloudSimCardOrdersClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), ICloudSimCardOrdersClient
{
    private const string Path = "api/v1/cloud-sim-card-orders/";

    public Task<Response<OrderIdentifierDto, CloudSimCardOrdersErrorCodes>> ProceedOrderAsync(CreateCsOrdersRequest request) =>
        SendAsync<OrderIdentifierDto, CloudSimCardOrdersErrorCodes>(HttpMethod.Post, Path + "proceed-order", request);

    public Task<Response<PagedListResultDto<CarrierPlanDto>, CloudSimCardOrdersErrorCodes>> CarrierPlansAsync(bool? originalCurrency) =>
        SendAsync<PagedListResultDto<CarrierPlanDto>, CloudSimCardOrdersErrorCodes>(HttpMethod.Get,
            Query(Path + "carrier-plans", (nameof(originalCurrency), originalCurrency)));

    public Task<Response<PagedListResultDto<CloudSimCardDto>, CloudSimCardOrdersErrorCodes>> SimCardsAsync(bool? originalCurrency,
        int? pageNumber, int? pageSize, IEnumerable<string>? country, IEnumerable<string>? carrier, string? number, string? numberFilterType) =>
        SendAsync<PagedListResultDto<CloudSimCardDto>, CloudSimCardOrdersErrorCodes>(HttpMethod.Get, Query(Path + "sim-cards",
            (nameof(originalCurrency), originalCurrency), (nameof(pageNumber), pageNumber), (nameof(pageSize), pageSize),
            (nameof(country), country), (nameof(carrier), carrier), (nameof(number), number), (nameof(numberFilterType), numberFilterType)));

    public Task<Response<GetCsSimCardPriceDetailsResult, CloudSimCardOrdersErrorCodes>> PriceDetailsAsync(GetCsSimCardPriceDetailsRequest request) =>
        SendAsync<GetCsSimCardPriceDetailsResult, CloudSimCardOrdersErrorCodes>(HttpMethod.Post, Path + "price-details", request);

    public Task<Response<CheckoutResultDto, CloudSimCardOrdersErrorCodes>> CreateInvoiceAsync(CreateCsInvoiceRequest request) =>
        SendAsync<CheckoutResultDto, CloudSimCardOrdersErrorCodes>(HttpMethod.Post, Path + "create-invoice", request);

    public Task<Response<CsOrderOptionsDto, CloudSimCardOrdersErrorCodes>> OptionsAsync() =>
        SendAsync<CsOrderOptionsDto, CloudSimCardOrdersErrorCodes>(HttpMethod.Get, Path + "options");
}

public enum CloudSimCardOrdersErrorCodes
{
}

/// <summary>The value is the number of years.</summary>
public enum SimCardPurchasingYears
{
}

/// <summary>A card chosen for an order, a quote or an invoice.</summary>
public class CsSimCardSelectionDto
{
    public Guid Id { get; set; }
    public SimCardPortType PortType { get; set; }
    public SimCardPurchasingYears Years { get; set; }
}

public class CreateCsOrderDto : CsSimCardSelectionDto;

public class CsPriceDetailsRequestItem : CsSimCardSelectionDto;

public class SimCardInvoiceDto : CsSimCardSelectionDto;

public class CreateCsOrdersRequest
{
    public List<CreateCsOrderDto> SimCards { get; set; } = [];
}

public class GetCsSimCardPriceDetailsRequest
{
    public string Currency { get; set; }
    public List<CsPriceDetailsRequestItem> SimCards { get; set; } = [];
}

public class CreateCsInvoiceRequest
{
    public int PaymentMethodId { get; set; }
    public List<SimCardInvoiceDto> SimCards { get; set; } = [];
}

public class CarrierPlanDto
{
    public string Country { get; set; }
    public string Carrier { get; set; }
    public string NumberRange { get; set; }
    public MoneyDto CallFee { get; set; }
    public MoneyDto SmsFee { get; set; }
    public MoneyDto MonthlyFee { get; set; }
    public string Logo { get; set; }
}

public class CloudSimCardDto
{
    public Guid Id { get; set; }
    public string Country { get; set; }
    public string Carrier { get; set; }
    public string Number { get; set; }
    public string Currency { get; set; }
    public decimal CallFee { get; set; }
    public decimal SmsFee { get; set; }
    public decimal MonthlyFee { get; set; }
    public decimal SetupFee { get; set; }
    public string Logo { get; set; }
}

public class GetCsSimCardPriceDetailsResult
{
    public string Currency { get; set; }
    public List<CsPriceDetailsItemDto> Items { get; set; } = [];
    public decimal Discount { get; set; }
    public decimal Subtotal { get; set; }
    public decimal Tax { get; set; }
    public decimal TotalPrice { get; set; }
    public decimal ExchangeRate { get; set; }
}

public class CsPriceDetailsItemDto
{
    public string Currency { get; set; }
    public decimal MonthlyFee { get; set; }
    public decimal PortSetupFee { get; set; }
    public decimal TotalPrice { get; set; }
    public string PhoneNumber { get; set; }
    public Guid SimCardId { get; set; }
    public decimal SimNumberFee { get; set; }
    public string Country { get; set; }
    public SimCardPortType PortType { get; set; }
    public SimCardPurchasingYears Years { get; set; }
    public List<PurchasingYearDto> PurchasingYearsList { get; set; } = [];
}

public class PurchasingYearDto
{
    public SimCardPurchasingYears Year { get; set; }
    public MoneyDto Cost { get; set; }
}

public class CsOrderOptionsDto
{
    public int ActivationDuration { get; set; }
    public int MonthlyActivationLimit { get; set; }
    public int MaximumInOrderCount { get; set; }
}
