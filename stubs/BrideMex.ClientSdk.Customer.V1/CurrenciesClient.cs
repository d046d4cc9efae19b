// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: available currencies endpoint.
namespace BrideMex.ClientSdk.Customer.V1;

public interface ICurrenciesClient
{
    Task<Response<GetCurrenciesResult, CurrenciesErrorCodes>> CurrenciesAsync();
}

public class CurrenciesClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), ICurrenciesClient
{
    public Task<Response<GetCurrenciesResult, CurrenciesErrorCodes>> CurrenciesAsync() =>
        SendAsync<GetCurrenciesResult, CurrenciesErrorCodes>(HttpMethod.Get, "api/v1/currencies");
}

public enum CurrenciesErrorCodes
{
}

public class GetCurrenciesResult : ListResultDto<CurrencyDto>
{
    public string BaseCurrency { get; set; }
}

public class CurrencyDto
{
    public int Id { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string Symbol { get; set; }
    /// <summary>Units of this currency per unit of the base currency.</summary>
    public decimal Rate { get; set; }
}
