/*
 * Adds application, version and platform headers to the client's defaults, so every later request
 * from that client carries them; the same client is returned for chaining.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Shared.Infrastructure.Extensions
{
    public static class HttpClientExtensions
    {
        public static HttpClient AddApplicationHeaders(this HttpClient client, ApplicationType applicationType, string? version, PlatformType platformType)
        {
            // Add appends values, so calling this twice on one client sends each header with two
            // values.
            client.DefaultRequestHeaders.Add("X-Application", applicationType.ToString());
            // A null version is sent as "local".
            client.DefaultRequestHeaders.Add("X-App-Version", version ?? "local");
            client.DefaultRequestHeaders.Add("X-Platform", platformType.ToString());
            return client;
        }
    }
}
