/*
 * Builds a fresh provider and token store for each test, seeds them with unsigned JWTs, and sends
 * requests through TokenExpirationInterceptor to a FakeBackend that records every request. The
 * backend is passed both as a constructor argument and as InnerHandler, so refresh calls and
 * ordinary calls land in the same Requests list. Assertions read those requests, the stored
 * tokens, the navigation target and the TokenInfoState that AuthStateProvider updates through the
 * Fluxor dispatcher.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Security.Claims;
using Blazored.LocalStorage;
using BrideMex.Tests.SharedInfrastructure;
using BrideMex.Web.Infrastructure.Services;
using BrideMex.Web.Infrastructure.Stores.Token;
using Fluxor;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace BrideMex.Tests.WebInfrastructure;

/// <summary>TokenExpirationInterceptor, LocalStoreTokenStore and AuthStateProvider over 001's store and local storage.</summary>
public class TokenTests
{
    /// <summary>
    /// No signing credentials are given, so the token is unsigned; its expiry is secondsLeft from
    /// now, and the default upn "42" is the UserId the tests expect.
    /// </summary>
    private static string Jwt(int secondsLeft, string upn = "42", string isTemp = "false") => new JwtSecurityTokenHandler().WriteToken(
        new JwtSecurityToken("bridemex", claims: [new Claim("upn", upn), new Claim("is_temp", isTemp), new Claim("user_type", "business")],
            expires: DateTime.UtcNow.AddSeconds(secondsLeft)));

    /// <summary>
    /// A new provider per call keeps local storage and Fluxor state from leaking between tests.
    /// </summary>
    private static async Task<(ServiceProvider Web, LocalStoreTokenStore Store)> Services()
    {
        var web = await WebServices.Create();
        return (web, new LocalStoreTokenStore(web.GetRequiredService<ILocalStorageService>()));
    }

    private static async Task<HttpResponseMessage> Send(ServiceProvider web, LocalStoreTokenStore store, FakeBackend backend,
        string path, TestNavigation? navigation = null)
    {
        var interceptor = new TokenExpirationInterceptor(navigation ?? new TestNavigation(), backend,
            new AuthStateProvider(web.GetRequiredService<IDispatcher>(), store), store) { InnerHandler = backend };
        return await new HttpClient(interceptor) { BaseAddress = new Uri("http://backend.test/") }.GetAsync(path);
    }

    [Theory]
    [InlineData(30, true, true)]
    [InlineData(30, false, false)]
    [InlineData(600, true, false)]
    public async Task TokenWithinAMinuteOfExpiry_IsRefreshedBeforeTheRequest(int secondsLeft, bool refreshSucceeds, bool refreshed)
    {
        var (web, store) = await Services();
        string old = Jwt(secondsLeft), renewed = Jwt(3600, upn: "43");
        await store.SetTokensAsync(old, "r1");
        // Paths not ending in refresh-token get an empty 200; the refresh path returns either the
        // renewed pair (upn 43, refresh token r2) or a 400 failure body.
        var backend = new FakeBackend(request => !request.RequestUri!.AbsolutePath.EndsWith("refresh-token") ? (HttpStatusCode.OK, "")
            : refreshSucceeds ? (HttpStatusCode.OK, $$$"""{"success":true,"data":{"accessToken":"{{{renewed}}}","refreshToken":"r2"}}""")
            : (HttpStatusCode.BadRequest, """{"success":false,"error":{"code":0}}"""));

        await Send(web, store, backend, "api/v1/profile");

        var token = refreshed ? renewed : old;
        // With 30 seconds left, the refresh call plus the profile call make 2 requests, even when
        // the refresh fails; with 600 seconds left, only the profile call is sent.
        Assert.Equal(secondsLeft < 60 ? 2 : 1, backend.Requests.Count);
        // After a failed or skipped refresh, the old token is both sent and still stored.
        Assert.Equal(("Bearer " + token, token), (backend.Requests[^1].Request.Headers.Authorization?.ToString(), await store.AccessTokenAsync()));
        // Only a successful refresh is expected to set UserId, from the renewed token's upn 43;
        // otherwise the state keeps its initial 0.
        Assert.Equal(refreshed ? 43ul : 0ul, web.State<TokenInfoState>().UserId);
    }

    [Theory]
    [InlineData("api/v1/auth/generate-qr-code", null)]
    [InlineData("api/v1/profile", "Bearer")]
    public async Task QrCodeRequest_GoesWithoutBearer(string path, string? scheme)
    {
        var (web, store) = await Services();
        await store.SetTokensAsync(Jwt(3600), "r1");
        var backend = new FakeBackend(_ => (HttpStatusCode.OK, ""));

        await Send(web, store, backend, path);

        // The QR-code path is expected to carry no Authorization header, so Scheme is null, while
        // other paths carry Bearer.
        Assert.Equal(scheme, backend.Requests.Single().Request.Headers.Authorization?.Scheme);
    }

    [Theory]
    [InlineData(HttpStatusCode.Unauthorized, "http://app.test/logout")]
    [InlineData(HttpStatusCode.Forbidden, "http://app.test/logout")]
    [InlineData(HttpStatusCode.BadRequest, "http://app.test/")]
    public async Task DeniedAnswer_SendsTheUserToLogout(HttpStatusCode status, string uri)
    {
        var (web, store) = await Services();
        var navigation = new TestNavigation();

        var response = await Send(web, store, new FakeBackend(_ => (status, "")), "api/v1/profile", navigation);

        // 401 and 403 are expected to navigate to logout and still return the response; 400 leaves
        // navigation at the base URI.
        Assert.Equal((status, uri), (response.StatusCode, navigation.Uri));
    }

    [Fact]
    public async Task TokenStore_KeepsTokensAndSession_CleanupRemovesOnlyItsKeys()
    {
        var (web, store) = await Services();
        // The cast holds because WebServices registers BrowserStorage as the IJSRuntime singleton,
        // which gives direct access to the stored items.
        var storage = (BrowserStorage)web.GetRequiredService<IJSRuntime>();
        storage.Items["theme"] = "dark";
        await store.SetTokensAsync("a1", "r1");
        await store.SetSessionIdAsync("s1");
        Assert.Equal(("a1", "r1", "s1"), (await store.AccessTokenAsync(), await store.RefreshTokenAsync(), await store.SessionIdAsync()));

        await store.CleanupAsync();
        // "theme" was written outside the store, so cleanup is expected to remove the three keys
        // the store wrote and keep that one.
        Assert.Equal(["theme"], storage.Items.Keys);
    }

    [Theory]
    [InlineData(null, false)]
    [InlineData("true", false)]
    [InlineData("false", true)]
    public async Task AuthState_AnonymousWithoutTokenOrWithATemporaryOne(string? isTemp, bool signedIn)
    {
        var (web, store) = await Services();
        // Null means no token is stored at all.
        if (isTemp is not null)
            await store.SetTokensAsync(Jwt(3600, isTemp: isTemp), "r1");

        var state = await new AuthStateProvider(web.GetRequiredService<IDispatcher>(), store).GetAuthenticationStateAsync();

        var token = web.State<TokenInfoState>();
        // A temporary token is expected to stay anonymous like no token; only is_temp "false"
        // signs in, with UserId 42 and business owner from user_type business.
        Assert.Equal((signedIn, signedIn, signedIn ? 42ul : 0ul, signedIn),
            (state.User.Identity!.IsAuthenticated, token.IsAuthenticated, token.UserId, token.IsBusinessOwner));
    }
}
