/*
 * Adds a check for whether an authentication state's user is signed in.
 */
using Microsoft.AspNetCore.Components.Authorization;

namespace BrideMex.Web.Infrastructure.Extensions;

public static class AuthenticationStateExtensions
{
    public static bool IsAuthenticated(this AuthenticationState state)
    {
        // A user with no identity counts as not authenticated.
        return state.User.Identity?.IsAuthenticated ?? false;
    }
}
