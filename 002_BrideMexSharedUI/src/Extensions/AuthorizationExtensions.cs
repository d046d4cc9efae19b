/*
 * Registers named authorization policies that check an authenticated user's user_type and app_id
 * claims, and makes one of them the default. It is called once on the service collection during
 * startup and returns the same collection so calls can be chained.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using BrideMex.Account.Domain.Enums;

namespace BrideMex.SharedUI.Extensions;

public static class AuthorizationExtensions
{
    public static IServiceCollection AddCustomAuthorization(
        this IServiceCollection services)
    {
        services.AddAuthorizationCore(options =>
        {
            options.AddPolicy("NOT_BUSINESS_USER", policy =>
            {
                policy.RequireAuthenticatedUser();
                // A claim given several allowed values passes when the user's user_type equals any
                // one of them, so this policy admits BusinessOwner or Personal.
                policy.RequireClaim(
                    "user_type",
                    UserType.BusinessOwner.ToString(),
                    UserType.Personal.ToString());
            });

            options.AddPolicy("NOT_PERSONAL_USER", policy =>
            {
                policy.RequireAuthenticatedUser();
                policy.RequireClaim(
                    "user_type",
                    UserType.BusinessOwner.ToString(),
                    UserType.BusinessUser.ToString());
            });

            options.AddPolicy("BUSINESS_OWNER", policy =>
            {
                policy.RequireAuthenticatedUser();
                // Each RequireClaim adds its own requirement, so the user needs both app_id equal
                // to ClientPanel and the matching user_type.
                policy.RequireClaim("app_id", ApplicationType.ClientPanel.ToString());
                policy.RequireClaim("user_type", UserType.BusinessOwner.ToString());
            });

            options.AddPolicy("BUSINESS_USER", policy =>
            {
                policy.RequireAuthenticatedUser();
                policy.RequireClaim("app_id", ApplicationType.ClientPanel.ToString());
                policy.RequireClaim("user_type", UserType.BusinessUser.ToString());
            });

            options.AddPolicy("PERSONAL", policy =>
            {
                policy.RequireAuthenticatedUser();
                policy.RequireClaim("app_id", ApplicationType.ClientPanel.ToString());
                policy.RequireClaim("user_type", UserType.Personal.ToString());
            });

            options.AddPolicy("ALL", policy =>
            {
                policy.RequireAuthenticatedUser();
            });

            // This must run after the policies are added, because GetPolicy looks them up by name.
            // The default policy applies wherever authorization is requested without a policy
            // name.
            options.DefaultPolicy = options.GetPolicy("NOT_BUSINESS_USER")!;
        });

        return services;
    }
}
