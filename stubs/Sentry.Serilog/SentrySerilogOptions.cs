// Stand-in for the Sentry.Serilog package (not served): the options of the WriteTo.Sentry sink,
// the Sentry SDK's own options plus the Serilog levels and formatter.
using Serilog.Events;
using Serilog.Formatting;

namespace Sentry.Serilog;

public class SentrySerilogOptions : SentryOptions
{
    /// <summary>Events at this level and above, below MinimumEventLevel, become breadcrumbs.</summary>
    public LogEventLevel MinimumBreadcrumbLevel { get; set; } = LogEventLevel.Information;

    /// <summary>Events at this level and above are sent to Sentry as events.</summary>
    public LogEventLevel MinimumEventLevel { get; set; } = LogEventLevel.Error;

    /// <summary>Renders the message; without one, the event's rendered message is used.</summary>
    public ITextFormatter? TextFormatter { get; set; }
}
