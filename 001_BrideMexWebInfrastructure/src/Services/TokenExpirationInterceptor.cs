/*
 * An HTTP message handler that puts a bearer token on outgoing requests, first refreshing the
 * stored tokens when the access token is about to expire. It sends the browser to the logout page
 * on any 401 or 403 reply. Refreshes go through their own named "RefreshToken" HTTP client. A
 * static one-slot semaphore lets only one refresh run at a time, and the token is re-read inside
 * the lock so waiting requests reuse a token another request has just stored. New tokens are
 * written to both the token store and the authentication state manager.
 */
using Microsoft.AspNetCore.Components;
using BrideMex.Account.Application.Services;
using BrideMex.ClientSdk.Customer.V1;

using System;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using BrideMex.Shared.Infrastructure.Extensions;
using System.Threading;
using BrideMex.Shared.Infrastructure.Services;

namespace BrideMex.Web.Infrastructure.Services;

public class TokenExpirationInterceptor : DelegatingHandler
{
    private readonly AuthClient _authClient;
    /// <summary>
    /// The semaphore is static, so the lock covers every instance of this handler, not just one.
    /// </summary>
    private static readonly SemaphoreSlim _httpClientLock = new(1, 1);
    private readonly NavigationManager _navigationManager;
    private readonly IAuthenticationStateManager _authenticationStateManager;
    private readonly ITokenStore _tokenStore;

    public TokenExpirationInterceptor(NavigationManager navigationManager
        , IHttpClientFactory httpClientFactory
        , IAuthenticationStateManager authenticationStateManager
        , ITokenStore tokenStore)
    {
        _navigationManager = navigationManager;
        _authenticationStateManager = authenticationStateManager;
        _tokenStore = tokenStore;
        // The refresh client is built on the "RefreshToken" named HTTP client rather than the
        // pipeline this handler sits in.
        _authClient = new AuthClient(new FixedNameHttpClientFactory(httpClientFactory, "RefreshToken"));
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // A request whose URI contains "generate-qr-code" goes out with no token and no refresh
        // check. A request with a null URI is skipped the same way.
        if (request.RequestUri is not null && !request.RequestUri.OriginalString.Contains("generate-qr-code"))
        {
            await SetToken(request);
        }

        var response = await base.SendAsync(request, cancellationToken);
        if (response.StatusCode is HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden)
        {
            // Navigation is only requested here. The failed response is still returned to the
            // caller.
            _navigationManager.NavigateTo("logout", false, false);
        }
        return response;
    }

    private async Task SetToken(HttpRequestMessage request)
    {
        // Local time is taken here and converted to UTC in IsExpiredTime before it is compared
        // with the token expiry.
        var currentTime = DateTime.Now;
        await CheckAuthenticated(currentTime);

        var accessToken = await _tokenStore.AccessTokenAsync();
        if (!string.IsNullOrEmpty(accessToken))
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        }
    }

    private async Task CheckAuthenticated(DateTime currentTime)
    {
        string accessToken = await _tokenStore.AccessTokenAsync();
        // A token that is still valid skips the semaphore entirely, so the common path never waits
        // on the lock.
        if (ShouldRefreshToken(currentTime, accessToken))
        {
            try
            {
                await _httpClientLock.WaitAsync();
                accessToken = await _tokenStore.AccessTokenAsync();
                if (ShouldRefreshToken(currentTime, accessToken))
                {
                    var refreshToken = await _tokenStore.RefreshTokenAsync();
                    var response = await RefreshToken(accessToken, refreshToken);
                    // After a failed refresh the old tokens stay stored and the request goes on
                    // with the expired token. Exceptions are only written to the console, so a
                    // refresh problem never stops the request itself.
                    if (response.Success)
                    {
                        await _tokenStore.SetTokensAsync(response.Data!.AccessToken, response.Data.RefreshToken);
                        _authenticationStateManager.Set(response.Data.AccessToken);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                _httpClientLock.Release();
            }
        }
    }

    private bool ShouldRefreshToken(DateTime currentTime, string? accessToken)
    {
        // Empty tokens and temporary tokens are never refreshed. Only a regular token inside its
        // expiry window is.
        return !string.IsNullOrEmpty(accessToken) && !IsTempToken(accessToken) && IsExpiredTime(accessToken, currentTime);
    }

    private bool IsExpiredTime(string accessToken, DateTime currentTime)
    {
        var result = true;
        if (!string.IsNullOrWhiteSpace(accessToken))
        {
            var jwtTokenParser = JwtTokenParser.Parse(accessToken);
            // Example: a token with an expiry of 12:00:00 UTC counts as expired from 11:59:00
            // onward, so the refresh happens one minute early.
            var limitDiff = jwtTokenParser.ExpireAt.AddMinutes(-1);
            if (currentTime.ToUniversalTime() < limitDiff)
            {
                result = false;
            }
        }

        return result;
    }

    private bool IsTempToken(string accessToken)
    {
        var result = false;
        if (!string.IsNullOrWhiteSpace(accessToken))
        {
            var jwtTokenParser = JwtTokenParser.Parse(accessToken);

            return jwtTokenParser.IsTemp;
        }

        return result;
    }

    private async Task<ApiResponseBase<TokenResponse>> RefreshToken(string accessToken, string refreshToken)
    {
        // On failure only the error code is copied over. Success is not set and Data stays null.
        var result = new ApiResponseBase<TokenResponse>();
        var request = new RefreshTokenRequest { AccessToken = accessToken, RefreshToken = refreshToken };

        var response = await _authClient.RefreshTokenAsync(request);

        if (response.Success)
        {
            result.Success = true;
            result.Data = new TokenResponse()
            {
                AccessToken = response.Data?.AccessToken ?? string.Empty,
                RefreshToken = response.Data?.RefreshToken ?? string.Empty
            };
        }
        else
        {
            result.Error = new Error()
            {
                Code = (int)response.Error.Code
            };
        }

        return result;
    }
}
