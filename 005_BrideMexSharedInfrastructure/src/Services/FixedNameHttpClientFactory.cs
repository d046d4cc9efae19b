using System.Net.Http;

namespace BrideMex.Shared.Infrastructure.Services
{
    /// <summary>
    /// HTTP client factory that always creates clients with the
    /// configured profile name, whatever name is requested.
    /// </summary>
    public class FixedNameHttpClientFactory(IHttpClientFactory httpClientFactory,
                                            string profile) : IHttpClientFactory
    {
        /// <summary>
        /// The requested name is ignored, so every caller shares the configuration registered under
        /// the profile name.
        /// </summary>
        public HttpClient CreateClient(string name)
        { return httpClientFactory.CreateClient(profile); }
    }
}
