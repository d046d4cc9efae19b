/*
 * Exposes read-only client settings: backend location, fake-backend switch, analytics and Sentry
 * keys, platform and environment.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Shared.Infrastructure.Services.Configuration;

public interface IBrideMexConfiguration
{
    bool UseFakeBackend { get; }

    string BackendUrl { get; }
    
    Uri BaseAddress { get; }
    
    string GoogleAnalytics { get; }

    PlatformType PlatformType { get; }

    string SentryDsn { get; }

    EnvironmentType Environment { get; }
}
