// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: call rate endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IPlatformRatesClient
{
    Task<Response<List<AreaRateDto>, GetCallRatesByCountryCodeErrorCodes>> CallRatesByCountryCodeAsync(string countryCode, string currency);
    Task<Response<List<AreaRateDto>, GetCallRatesByDestinationNumberErrorCodes>> CallRatesByDestinationNumberAsync(string destinationNumber, string currency);
    Task<Response<GetCallRatesByDestinationNumbersResultDto, GetCallRatesByDestinationNumbersErrorCodes>> CallRatesByDestinationNumbersAsync(IEnumerable<string> destinationNumbers, string currency);
}

public class PlatformRatesClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IPlatformRatesClient
{
    private const string Path = "api/v1/platform-rates/";

    public Task<Response<List<AreaRateDto>, GetCallRatesByCountryCodeErrorCodes>> CallRatesByCountryCodeAsync(string countryCode, string currency) =>
        SendAsync<List<AreaRateDto>, GetCallRatesByCountryCodeErrorCodes>(HttpMethod.Get,
            Query(Path + "call-rates-by-country-code", (nameof(countryCode), countryCode), (nameof(currency), currency)));

    public Task<Response<List<AreaRateDto>, GetCallRatesByDestinationNumberErrorCodes>> CallRatesByDestinationNumberAsync(string destinationNumber, string currency) =>
        SendAsync<List<AreaRateDto>, GetCallRatesByDestinationNumberErrorCodes>(HttpMethod.Get,
            Query(Path + "call-rates-by-destination-number", (nameof(destinationNumber), destinationNumber), (nameof(currency), currency)));

    public Task<Response<GetCallRatesByDestinationNumbersResultDto, GetCallRatesByDestinationNumbersErrorCodes>> CallRatesByDestinationNumbersAsync(IEnumerable<string> destinationNumbers, string currency) =>
        SendAsync<GetCallRatesByDestinationNumbersResultDto, GetCallRatesByDestinationNumbersErrorCodes>(HttpMethod.Get,
            Query(Path + "call-rates-by-destination-numbers", (nameof(destinationNumbers), destinationNumbers), (nameof(currency), currency)));
}

public enum GetCallRatesByCountryCodeErrorCodes
{
}

public enum GetCallRatesByDestinationNumberErrorCodes
{
}

public enum GetCallRatesByDestinationNumbersErrorCodes
{
}

public class AreaRateDto
{
    public string CountryName { get; set; }
    public string Carrier { get; set; }
    public string Area { get; set; }
    public decimal Rate { get; set; }
    public int InitBlock { get; set; }
    public int BillingBlock { get; set; }
}

public class GetCallRatesByDestinationNumbersResultDto
{
    public List<DestinationNumberRateDto>? Rates { get; set; }
}

/// <summary>A rate tied back to the number it was asked for.</summary>
public class DestinationNumberRateDto : AreaRateDto
{
    public string Gpn { get; set; }
    public string Number { get; set; }
}
