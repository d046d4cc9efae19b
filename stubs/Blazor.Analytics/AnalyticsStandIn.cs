// Stand-in for the Blazor.Analytics package (Google Analytics for Blazor, not served): an
// analytics service that sends nothing anywhere.
namespace Blazor.Analytics;

public class AnalyticsStandIn : IAnalytics
{
    public Task TrackEvent(string eventName, object? eventData = null) => Task.CompletedTask;
}
