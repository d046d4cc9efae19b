/*
 * Exposes the injected HttpClient's base address as an absolute URI string, or an empty string
 * when no base address is set.
 */
namespace BrideMex.Web.Infrastructure.Services;

public class HttpClientService
{
    private readonly HttpClient _httpClient;

    public HttpClientService(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public string GetBaseAddress()
    {
        return _httpClient.BaseAddress?.AbsoluteUri ?? string.Empty;
    }
}
