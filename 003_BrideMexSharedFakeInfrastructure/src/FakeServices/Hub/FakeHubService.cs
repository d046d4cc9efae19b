/*
 * Tracks the hub connection state with one flag. State reads Connected until DisposeAsync sets the
 * flag, and Disconnected until InitializeAsync clears it. A new instance already reads Connected.
 */
using Microsoft.AspNetCore.SignalR.Client;
using BrideMex.Shared.Infrastructure.Services.Hub;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices.Hub;

public class FakeHubService : IHubService
{
    private bool _isDisposed = false;

    public ValueTask DisposeAsync()
    {
        _isDisposed = true;
        return ValueTask.CompletedTask;
    }

    public Task InitializeAsync()
    {
        _isDisposed = false;
        return Task.CompletedTask;
    }

    public HubConnectionState State => !_isDisposed ? HubConnectionState.Connected : HubConnectionState.Disconnected;
}
