// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: virtual (DID) number catalogue and ordering endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IDidNumbersOrdersClient
{
    Task<Response<GetDidNumberListResult, GetDidNumberListErrorCodes>> DidNumbersAsync(bool? originalCurrency,
        int? pageNumber, int? pageSize, IEnumerable<string>? country, IEnumerable<string>? area, bool? smsSupport);
    Task<Response<GetDidNumberPriceDetailsResultDto, GetDidNumberPriceDetailsErrorCodes>> PriceDetailsAsync(GetDidNumberPriceDetailsRequest request);
    Task<Response<CheckoutResultDto, CreateCcDidInvoiceErrorCodes>> CreateInvoiceAsync(CreateCcDidInvoiceRequest request);
    Task<Response<GetValidDidCountriesResult, GetValidDidCountriesErrorCodes>> CountriesAsync(GetValidDidCountriesRequest request);
    Task<Response<GetDidAreasResult, GetDidAreasRequestErrorCodes>> AreasAsync(CountryIso2? country);
    Task<Response<GetDidInformationResult, GetDidInformationErrorCodes>> OptionsAsync();
}

public class DidNumbersOrdersClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IDidNumbersOrdersClient
{
    private const string Path = "api/v1/did-numbers-orders/";

    public Task<Response<GetDidNumberListResult, GetDidNumberListErrorCodes>> DidNumbersAsync(bool? originalCurrency,
        int? pageNumber, int? pageSize, IEnumerable<string>? country, IEnumerable<string>? area, bool? smsSupport) =>
        SendAsync<GetDidNumberListResult, GetDidNumberListErrorCodes>(HttpMethod.Get, Query(Path + "did-numbers",
            (nameof(originalCurrency), originalCurrency), (nameof(pageNumber), pageNumber), (nameof(pageSize), pageSize),
            (nameof(country), country), (nameof(area), area), (nameof(smsSupport), smsSupport)));

    public Task<Response<GetDidNumberPriceDetailsResultDto, GetDidNumberPriceDetailsErrorCodes>> PriceDetailsAsync(GetDidNumberPriceDetailsRequest request) =>
        SendAsync<GetDidNumberPriceDetailsResultDto, GetDidNumberPriceDetailsErrorCodes>(HttpMethod.Post, Path + "price-details", request);

    public Task<Response<CheckoutResultDto, CreateCcDidInvoiceErrorCodes>> CreateInvoiceAsync(CreateCcDidInvoiceRequest request) =>
        SendAsync<CheckoutResultDto, CreateCcDidInvoiceErrorCodes>(HttpMethod.Post, Path + "create-invoice", request);

    public Task<Response<GetValidDidCountriesResult, GetValidDidCountriesErrorCodes>> CountriesAsync(GetValidDidCountriesRequest request) =>
        SendAsync<GetValidDidCountriesResult, GetValidDidCountriesErrorCodes>(HttpMethod.Post, Path + "countries", request);

    public Task<Response<GetDidAreasResult, GetDidAreasRequestErrorCodes>> AreasAsync(CountryIso2? country) =>
        SendAsync<GetDidAreasResult, GetDidAreasRequestErrorCodes>(HttpMethod.Get, Query(Path + "areas", (nameof(country), country)));

    public Task<Response<GetDidInformationResult, GetDidInformationErrorCodes>> OptionsAsync() =>
        SendAsync<GetDidInformationResult, GetDidInformationErrorCodes>(HttpMethod.Get, Path + "options");
}

public enum GetDidNumberListErrorCodes
{
}

public enum GetDidNumberPriceDetailsErrorCodes
{
}

public enum CreateCcDidInvoiceErrorCodes
{
}

public enum GetValidDidCountriesErrorCodes
{
}

public enum GetDidAreasRequestErrorCodes
{
}

public enum GetDidInformationErrorCodes
{
}

/// <summary>The value is the number of months.</summary>
public enum DidPurchasePeriod
{
    Value3 = 3,
    Value6 = 6,
    Value9 = 9,
    Value12 = 12
}

/// <summary>Same members and numbers as the app's country enum, which a business's country is cast to.</summary>
public enum CountryIso2
{
    Netherlands
}

public class GetDidNumberListResult : PagedListResultDto<DidNumberDto>;

public class DidNumberDto
{
    public long Id { get; set; }
    public string Number { get; set; }
    public string Country { get; set; }
    public string? Area { get; set; }
    public string? Currency { get; set; }
    public decimal MonthlyFee { get; set; }
    public decimal SetupFee { get; set; }
    public int MinimumMonth { get; set; }
    public bool SmsSupport { get; set; }
    public decimal IncomingSmsFee { get; set; }
    public decimal IncomingCallPerMinute { get; set; }
    public int MonthlyFreeIncomingCallMinutes { get; set; }
}

public class DidPeriodItem
{
    public long DidId { get; set; }
    public DidPurchasePeriod Period { get; set; }
}

public class GetDidPriceDetailsRequestItem : DidPeriodItem;

public class CreateCcDidInvoiceRequestItem : DidPeriodItem;

public class GetDidNumberPriceDetailsRequest
{
    public List<GetDidPriceDetailsRequestItem> DidList { get; set; } = [];
    public string Currency { get; set; }
}

public class CreateCcDidInvoiceRequest
{
    public List<CreateCcDidInvoiceRequestItem> DidList { get; set; } = [];
    public int PaymentMethodId { get; set; }
}

public class GetDidNumberPriceDetailsResultDto
{
    public string Currency { get; set; }
    public string UserCurrency { get; set; }
    public decimal ExchangeRate { get; set; }
    public decimal Discount { get; set; }
    public decimal Subtotal { get; set; }
    public decimal Tax { get; set; }
    public decimal TotalPrice { get; set; }
    public List<DidPriceDetailsItemDto> Items { get; set; } = [];
}

public class DidPriceDetailsItemDto
{
    public long DidId { get; set; }
    public string PhoneNumber { get; set; }
    public string Country { get; set; }
    public string Currency { get; set; }
    public decimal MonthlyFee { get; set; }
    public decimal SetupFee { get; set; }
    public decimal TotalPrice { get; set; }
}

public class GetValidDidCountriesRequest
{
}

public class GetValidDidCountriesResult
{
    public List<string> Countries { get; set; } = [];
}

public class GetDidAreasResult
{
    public List<string> Areas { get; set; } = [];
}

public class GetDidInformationResult
{
    public int MaximumDidNumberPerOrder { get; set; }
}
