/*
 * Wraps a SignalR hub connection for callback calls. It subscribes and unsubscribes by callback id
 * and sends four leg-status and hangup events to handlers. CreateConnectionAsync reads the hub URL
 * stored under "CallbackHubUrl" and builds a connection named "callback" through the base class.
 * The other members work on the base HubConnection.
 */
using BrideMex.Shared.Infrastructure.Services.Hub;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;

namespace BrideMex.Web.Infrastructure.Services;

public class CallbackHubService : HubServiceBase, ICallbackHubService
{
    private readonly ISyncLocalStorageService _localStorageService;

    public CallbackHubService(
        IHubConnectionFactory hubConnectionFactory,
        ISyncLocalStorageService localStorageService)
        : base(hubConnectionFactory)
    {
        _localStorageService = localStorageService;
    }

    public async Task Subscribe(ulong callbackId)
    {
        await HubConnection.InvokeAsync("Subscribe", callbackId);
    }

    public async Task Unsubscribe(ulong callbackId)
    {
        await HubConnection.InvokeAsync("Unsubscribe", callbackId);
    }

    public void ConfigureOnFirstLegStatusChanged(Func<string, Task> action)
    {
        // Removing the existing handler first makes each Configure call replace the handler
        // instead of adding another, so a handler runs once per event even when configured more
        // than once.
        HubConnection.Remove("CallbackFirstLegStatusEvent");
        HubConnection.On<string>("CallbackFirstLegStatusEvent", action);
    }

    public void ConfigureOnSecondLegStatusChanged(Func<string, Task> action)
    {
        HubConnection.Remove("CallbackSecondLegStatusEvent");
        HubConnection.On<string>("CallbackSecondLegStatusEvent", action);
    }

    /// <summary>
    /// Hangup events carry no payload, so their handlers take no arguments.
    /// </summary>
    public void ConfigureOnFirstLegHangupStatusChanged(Func<Task> action)
    {
        HubConnection.Remove("CallbackFirstLegHangupEvent");
        HubConnection.On("CallbackFirstLegHangupEvent", action);
    }

    public void ConfigureOnSecondLegHangupStatusChanged(Func<Task> action)
    {
        HubConnection.Remove("CallbackSecondLegHangupEvent");
        HubConnection.On("CallbackSecondLegHangupEvent", action);
    }

    public override ValueTask CreateConnectionAsync()
    {
        // Read synchronously from local storage; the value is passed to CreateConnection without
        // any check.
        var callbackHubUrl = _localStorageService.GetItem<string>("CallbackHubUrl");

        CreateConnection("callback", callbackHubUrl);
        // The connection is created synchronously, so an already completed ValueTask is returned.
        return ValueTask.CompletedTask;
    }
}
