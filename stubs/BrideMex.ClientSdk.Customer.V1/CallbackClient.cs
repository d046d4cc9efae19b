// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: callback call endpoints.
namespace BrideMex.ClientSdk.Customer.V1;

public interface ICallbackClient
{
    Task<Response<InitiateCallbackResult, CallbackErrorCodes>> InitiateAsync(InitiateCallbackRequest request);
    Task<Response<object, CallbackErrorCodes>> CancelAsync(long callbackId);
}

public class CallbackClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), ICallbackClient
{
    public Task<Response<InitiateCallbackResult, CallbackErrorCodes>> InitiateAsync(InitiateCallbackRequest request) =>
        SendAsync<InitiateCallbackResult, CallbackErrorCodes>(HttpMethod.Post, "api/v1/callback/initiate", request);

    public Task<Response<object, CallbackErrorCodes>> CancelAsync(long callbackId) =>
        SendAsync<object, CallbackErrorCodes>(HttpMethod.Post, $"api/v1/callback/{callbackId}/cancel");
}

public enum CallbackErrorCodes
{
}

public class InitiateCallbackRequest
{
    public string Initiator { get; set; }
    public string Receiver { get; set; }
}

public class InitiateCallbackResult
{
    public long CallbackId { get; set; }
}
