/*
 * Builds a SignalR HubConnection for a named hub, with an optional base address.
 */
using Microsoft.AspNetCore.SignalR.Client;

namespace BrideMex.Shared.Infrastructure.Services.Hub;

public interface IHubConnectionFactory
{
    HubConnection Create(string hubName, string baseAddress = "");
}
