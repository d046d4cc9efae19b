/*
 * Keeps the access token, refresh token and session id as plain strings in browser local storage
 * under fixed keys. Every read goes back to storage, so callers always see the latest written
 * value.
 */
using Blazored.LocalStorage;
using BrideMex.Account.Application.Services;

namespace BrideMex.Web.Infrastructure.Services;

public class LocalStoreTokenStore : ITokenStore
{
    private readonly ILocalStorageService _localStorage;

    public LocalStoreTokenStore(ILocalStorageService localStorage)
    {
        _localStorage = localStorage;
    }

    public ValueTask<string> AccessTokenAsync()
    {
        return _localStorage.GetItemAsStringAsync("AccessToken");
    }

    public ValueTask<string> RefreshTokenAsync()
    {
        return _localStorage.GetItemAsStringAsync("RefreshToken");
    }

    public ValueTask<string> SessionIdAsync()
    {
        return _localStorage.GetItemAsStringAsync("sessionId");
    }
    public async Task SetTokensAsync(string accessToken, string refreshToken)
    {
        // The access token is written before the refresh token, in two separate awaited writes.
        await _localStorage.SetItemAsStringAsync("AccessToken", accessToken);
        await _localStorage.SetItemAsStringAsync("RefreshToken", refreshToken);
    }

    public async Task SetSessionIdAsync(string sessionId)
    {
        await _localStorage.SetItemAsStringAsync("sessionId", sessionId);
    }

    public async Task CleanupAsync()
    {
        // Cleanup removes only these three keys in one call. Other local storage entries, such as
        // the speaker setting, are left in place.
        await _localStorage.RemoveItemsAsync(new []{"AccessToken", "RefreshToken", "sessionId"});
    }
}
