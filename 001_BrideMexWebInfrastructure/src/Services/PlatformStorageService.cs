/*
 * Gives synchronous key-value access to browser local storage through the platform storage
 * interface, passing each call straight to the Blazored sync service.
 */
using Blazored.LocalStorage;
using BrideMex.Account.Application.Services;

namespace BrideMex.Web.Infrastructure.Services;

public class PlatformStorageService : IPlatformStorageService
{
    private readonly ISyncLocalStorageService _localStorageService;

    public PlatformStorageService(ISyncLocalStorageService localStorage)
    {
        _localStorageService = localStorage;
    }

    public bool ContainsKey(string key)
    {
        return _localStorageService.ContainKey(key);
    }

    public void Remove(string key)
    {
        _localStorageService.RemoveItem(key);
    }

    public void Clear()
    {
        _localStorageService.Clear();
    }

    public void Set<T>(string key, T value)
    {
        _localStorageService.SetItem(key, value);
    }

    public T Get<T>(string key, T defaultValue)
    {
        var value =  _localStorageService.GetItem<T>(key);
        // A stored value equal to the type's default looks the same as a missing key.
        // Get<int>("k", 5) returns 5 both when "k" is absent and when it holds 0.
        return Equals(value, default(T)) ? defaultValue : value;
    }
}
