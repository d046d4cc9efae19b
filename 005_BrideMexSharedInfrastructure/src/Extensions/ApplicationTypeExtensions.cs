using BrideMex.Account.Domain.Enums;
using BrideMex.ClientSdk.Customer.V1;

namespace BrideMex.Shared.Infrastructure.Extensions;

/// <summary>
/// Provides extension methods for the <see cref="ApplicationType"/> enum.
/// </summary>
public static class ApplicationTypeExtensions
{
    /// <summary>
    /// Maps the frontend <see cref="ApplicationType"/> enum to the backend <see cref="AppId"/> enum.
    /// </summary>
    /// <param name="applicationType">The frontend application type.</param>
    /// <returns>The corresponding backend <see cref="AppId"/> enum value.</returns>
    public static AppId MapToBackendEnum(this ApplicationType applicationType)
    {
        // CustomerDesktop maps to AppId.Web. Any application type not listed here maps to
        // UnknownApp instead of throwing.
        return applicationType switch
        {
            ApplicationType.CustomerDesktop => AppId.Web,
            ApplicationType.CustomerAndroid => AppId.CustomerAndroid,
            ApplicationType.CustomerIos => AppId.CustomerIos,
            _ => AppId.UnknownApp // Fallback default value
        };
    }
}
