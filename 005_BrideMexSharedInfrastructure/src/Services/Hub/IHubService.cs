using Microsoft.AspNetCore.SignalR.Client;

namespace BrideMex.Shared.Infrastructure.Services.Hub;

/// <summary>
/// IAsyncDisposable, so callers should await disposal to release the connection.
/// </summary>
public interface IHubService : IAsyncDisposable
{
    /// <summary>
    /// Start the hub
    /// </summary>
    Task InitializeAsync();

    /// <summary>
    /// Connection state of hub
    /// </summary>
    HubConnectionState State { get; }
}
