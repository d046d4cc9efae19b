// Stand-in for the Blazor.Analytics package (Google Analytics for Blazor, not served): the
// registration AddBrideMexServices calls.
using Microsoft.Extensions.DependencyInjection;

namespace Blazor.Analytics;

public static class AnalyticsServiceCollectionExtensions
{
    // The tracking id goes unused: the stand-in sends nothing.
    public static IServiceCollection AddGoogleAnalytics(this IServiceCollection services, string trackingId) =>
        services.AddScoped<IAnalytics, AnalyticsStandIn>();
}
