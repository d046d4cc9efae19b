/*
 * Fakes the HTTP layer and the platform storage used by the SharedInfrastructure tests.
 * FakeBackend is both the factory the SDK clients ask for an HttpClient and the handler behind
 * each client it gives out. Every request is therefore recorded, together with its body, and then
 * answered by the test's lambda. MemoryStorage keeps values in a dictionary, so a test can put a
 * list into storage before the service reads it.
 */
using System.Net;
using System.Text;

namespace BrideMex.Tests.SharedInfrastructure;

/// <summary>
/// Answers each request the SDK clients send with what the test serves, and keeps the requests and bodies it saw.
/// </summary>
internal sealed class FakeBackend(Func<HttpRequestMessage, (HttpStatusCode Status, string Body)> answer)
    : HttpMessageHandler, IHttpClientFactory
{
    /// <summary>
    /// Requests are stored in the order they were sent; bodies are read before the answer is built,
    /// so Requests[0].Body is available once the call returns.
    /// </summary>
    public List<(HttpRequestMessage Request, string? Body)> Requests { get; } = [];

    /// <summary>
    /// disposeHandler is false, so disposing one client does not dispose this shared handler, and
    /// the next client can still use it. The base address lets relative SDK paths resolve.
    /// </summary>
    public HttpClient CreateClient(string name) => new(this, false) { BaseAddress = new Uri("http://backend.test/") };

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        Requests.Add((request, request.Content is null ? null : await request.Content.ReadAsStringAsync(cancellationToken)));
        var (status, body) = answer(request);
        // Every answer is labelled as UTF-8 JSON whatever its status, including answers with an
        // empty body.
        return new HttpResponseMessage(status) { Content = new StringContent(body, Encoding.UTF8, "application/json") };
    }
}

internal sealed class MemoryStorage : BrideMex.Account.Application.Services.IPlatformStorageService
{
    private readonly Dictionary<string, object?> _items = [];
    public bool ContainsKey(string key) => _items.ContainsKey(key);
    public void Remove(string key) => _items.Remove(key);
    public void Clear() => _items.Clear();
    public void Set<T>(string key, T value) => _items[key] = value;
    /// <summary>
    /// The stored object is cast to T, so reading with a type other than the one it was stored with
    /// throws InvalidCastException; a missing key returns defaultValue.
    /// </summary>
    public T Get<T>(string key, T defaultValue) => _items.TryGetValue(key, out var value) ? (T)value! : defaultValue;
}
