// Stand-in for the Blazor.Analytics package (Google Analytics for Blazor, not served): the
// analytics service the components inject.
namespace Blazor.Analytics;

public interface IAnalytics
{
    Task TrackEvent(string eventName, object? eventData = null);
}
