// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: error message list endpoint.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IErrorMessagesClient
{
    Task<Response<Dictionary<string, string>, ErrorMessagesErrorCodes>> ErrorMessagesAsync(ClientType clientType, string language);
}

public class ErrorMessagesClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IErrorMessagesClient
{
    /// <summary>Messages keyed by formatted error code, in the given language.</summary>
    public Task<Response<Dictionary<string, string>, ErrorMessagesErrorCodes>> ErrorMessagesAsync(ClientType clientType, string language) =>
        SendAsync<Dictionary<string, string>, ErrorMessagesErrorCodes>(HttpMethod.Get,
            Query("api/v1/error-messages", (nameof(clientType), clientType), (nameof(language), language)));
}

public enum ErrorMessagesErrorCodes
{
}
