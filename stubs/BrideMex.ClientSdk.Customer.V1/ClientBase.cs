// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: the one helper every client sends through.
using System.Collections;
using System.Globalization;
using System.Net;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;

namespace BrideMex.ClientSdk.Customer.V1;

/// <summary>
/// Sends a request through the app's default named HttpClient (base address and headers come from its registration)
/// and reads the JSON answer into the Response wrapper. A 2xx or 400 answer carries the wrapper; any other status,
/// an empty body or a body that is not the wrapper throws ApiException.
/// </summary>
public abstract class ClientBase(IHttpClientFactory httpClientFactory)
{
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    protected async Task<Response<TData, TCode>> SendAsync<TData, TCode>(HttpMethod method, string path,
        object? body = null, CancellationToken cancellationToken = default) where TCode : Enum
    {
        using var request = new HttpRequestMessage(method, path);
        if (body is not null)
            request.Content = JsonContent.Create(body, body.GetType(), options: JsonOptions);

        using var response = await httpClientFactory.CreateClient().SendAsync(request, cancellationToken);
        var status = (int)response.StatusCode;
        var text = await response.Content.ReadAsStringAsync(cancellationToken);
        if (!response.IsSuccessStatusCode && response.StatusCode != HttpStatusCode.BadRequest)
            throw new ApiException($"The HTTP status code of the response was not expected ({status}).", status);

        Response<TData, TCode>? result;
        try
        {
            result = string.IsNullOrWhiteSpace(text) ? null : JsonSerializer.Deserialize<Response<TData, TCode>>(text, JsonOptions);
        }
        catch (JsonException e)
        {
            throw new ApiException("Could not deserialize the response body string as Response.", status, e);
        }

        return result ?? throw new ApiException("Response was null which was not expected.", status);
    }

    /// <summary>Appends the non-null parameters as a query string; a list gives one pair per item.</summary>
    protected static string Query(string path, params (string Name, object? Value)[] parameters)
    {
        var query = new StringBuilder();
        foreach (var (name, value) in parameters)
        {
            var items = value is IEnumerable list and not string ? list.Cast<object?>() : [value];
            foreach (var item in items.OfType<object>())
                query.Append(query.Length == 0 ? '?' : '&').Append(Uri.EscapeDataString(name)).Append('=')
                     .Append(Uri.EscapeDataString(Format(item)));
        }
        return path + query;
    }

    protected static string Segment(object value) => Uri.EscapeDataString(Format(value));

    private static string Format(object value) => value switch
    {
        bool b => b ? "true" : "false",
        DateTimeOffset d => d.ToString("O", CultureInfo.InvariantCulture),
        DateTime d => d.ToString("O", CultureInfo.InvariantCulture),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString() ?? string.Empty
    };
}
