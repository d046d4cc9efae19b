/*
 * Builds a DI container with the Fluxor store scanned from the profile-state assembly, Blazored
 * local storage and an in-memory IJSRuntime, so web-layer code runs without a browser. Extension
 * methods read a state slice or dispatch an action on that container. TestNavigation stores the
 * last navigation target in Uri.
 */
using Blazored.LocalStorage;
using BrideMex.Web.Infrastructure.Stores.Profile;
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace BrideMex.Tests.WebInfrastructure;

/// <summary>001's Fluxor store and Blazored local storage over an in-memory browser storage.</summary>
internal static class WebServices
{
    public static async Task<ServiceProvider> Create()
    {
        var provider = new ServiceCollection()
            .AddFluxor(o => o.ScanAssemblies(typeof(ProfileState).Assembly))
            .AddBlazoredLocalStorage()
            .AddSingleton<IJSRuntime, BrowserStorage>()
            .BuildServiceProvider();
        // No StoreInitializer component renders here, so the store is initialized directly before
        // the provider is handed out.
        await provider.GetRequiredService<IStore>().InitializeAsync();
        return provider;
    }

    public static T State<T>(this IServiceProvider web) => web.GetRequiredService<IState<T>>().Value;
    public static void Dispatch(this IServiceProvider web, object action) => web.GetRequiredService<IDispatcher>().Dispatch(action);
}

/// <summary>The browser's localStorage calls Blazored.LocalStorage makes.</summary>
internal sealed class BrowserStorage : IJSInProcessRuntime
{
    /// <summary>
    /// Keys as Blazored passes them, mapped to the serialized strings it writes.
    /// </summary>
    public Dictionary<string, string> Items { get; } = [];

    public TValue Invoke<TValue>(string identifier, params object?[]? args)
    {
        // Every supported call carries the key first; setItem also carries the value second.
        var key = (string)args![0]!;
        switch (identifier)
        {
            // A missing key yields null, cast to TValue.
            case "localStorage.getItem": return (TValue)(object?)Items.GetValueOrDefault(key)!;
            case "localStorage.setItem": Items[key] = (string)args[1]!; break;
            case "localStorage.removeItem": Items.Remove(key); break;
            // Any other call, such as clear or key listing, throws, so code relying on it fails
            // loudly.
            default: throw new NotSupportedException(identifier);
        }
        return default!;
    }

    /// <summary>
    /// Both async overloads complete synchronously through Invoke and ignore the cancellation
    /// token.
    /// </summary>
    public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object?[]? args) => new(Invoke<TValue>(identifier, args));
    public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object?[]? args) => new(Invoke<TValue>(identifier, args));
}

internal sealed class TestNavigation : NavigationManager
{
    public TestNavigation() => Initialize("http://app.test/", "http://app.test/");
    protected override void NavigateToCore(string uri, bool forceLoad) => Uri = ToAbsoluteUri(uri).ToString();
}
