/*
 * Builds SignalR hub connections that go straight over WebSockets, send the stored access token
 * and reconnect automatically.
 */
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using BrideMex.Account.Application.Services;
using BrideMex.Shared.Infrastructure.Services.Configuration;
using BrideMex.Shared.Infrastructure.Services.Hub;

namespace BrideMex.Web.Infrastructure.Services;

public class HubConnectionFactory : IHubConnectionFactory
{
    private readonly IBrideMexConfiguration _configuration;
    private readonly ITokenStore _tokenStore;

    public HubConnectionFactory(IBrideMexConfiguration configuration, ITokenStore tokenStore)
    {
        _configuration = configuration;
        _tokenStore = tokenStore;
    }

    public HubConnection Create(string hubName, string baseAddress = "")
    {
        // With no base address the configured one is used plus "hub/" and the name, so base
        // "host/" and name "chat" give "host/hub/chat". A given base is joined with exactly one
        // slash, so both "other" and "other/" give "other/chat".
        var baseAddressStr = string.IsNullOrWhiteSpace(baseAddress) ? _configuration.BaseAddress?.ToString() + "hub/" + hubName :
            baseAddress.EndsWith('/') ? baseAddress + hubName : baseAddress + "/" + hubName;

        return new HubConnectionBuilder()
            .WithUrl(baseAddressStr, options =>
            {
                // The provider is a delegate, so the token store is read on each connection
                // attempt and picks up tokens refreshed after the connection was built.
                options.AccessTokenProvider = () => _tokenStore.AccessTokenAsync().AsTask();
                // SignalR allows skipping negotiation only with the WebSockets transport, so these
                // two settings must stay together.
                options.SkipNegotiation = true;
                options.Transports = HttpTransportType.WebSockets;
            })
            .WithAutomaticReconnect()
            .Build();
    }
}
