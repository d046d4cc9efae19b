/*
 * Supplies Blazor's authentication state from the stored access token by parsing the token's
 * claims into a ClaimsPrincipal. It also copies each login or logout into the Fluxor store by
 * dispatching LoginAction or LogoutAction. The framework pulls state through
 * GetAuthenticationStateAsync, while Set and Cleanup push changes through
 * NotifyAuthenticationStateChanged.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Shared.Infrastructure.Extensions;
using BrideMex.Web.Infrastructure.Stores.Token;
using Fluxor;
using Microsoft.AspNetCore.Components.Authorization;
using System.Security.Claims;
using System.Threading.Tasks;

namespace BrideMex.Web.Infrastructure.Services;

public class AuthStateProvider : AuthenticationStateProvider, IAuthenticationStateManager
{
    private readonly IDispatcher _dispatcher;
    private readonly ITokenStore _tokenStore;

    public AuthStateProvider(
        IDispatcher dispatcher,
        ITokenStore tokenStore)
    {
        _dispatcher = dispatcher;
        _tokenStore = tokenStore;
    }

    public override async Task<AuthenticationState> GetAuthenticationStateAsync()
    {
        var accessToken = await _tokenStore.AccessTokenAsync();

        // A missing, empty or whitespace-only token gives an anonymous user.
        if (string.IsNullOrWhiteSpace(accessToken))
        {
            return AnonymousState();
        }

        var principal = CreateClaimsPrincipal(accessToken);
        // Principals marked by IsTemp are treated as anonymous, and no LoginAction is dispatched
        // for them.
        if (principal.IsTemp())
        {
            return AnonymousState();
        }
        
        _dispatcher.Dispatch(new LoginAction(principal.Claims));

        return new AuthenticationState(principal);
    }

    public void Set(string accessToken)
    {
        var principal = CreateClaimsPrincipal(accessToken);

        _dispatcher.Dispatch(new LoginAction(principal.Claims));

        var authState = new AuthenticationState(principal);

        NotifyAuthenticationStateChanged(Task.FromResult(authState));
    }

    public void Cleanup()
    {
        _dispatcher.Dispatch(new LogoutAction());

        NotifyAuthenticationStateChanged(Task.FromResult(AnonymousState()));
    }

    private static ClaimsPrincipal CreateClaimsPrincipal(string token)
    {
        // Because the authentication type is not empty, the identity reports IsAuthenticated as
        // true.
        return new ClaimsPrincipal(new ClaimsIdentity(JwtTokenParser.GetClaims(token), "jwtAuthType"));
    }

    private static AuthenticationState AnonymousState()
    {
        // An identity with no authentication type counts as unauthenticated, which is what makes
        // this state anonymous.
        return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity()));
    }
}
