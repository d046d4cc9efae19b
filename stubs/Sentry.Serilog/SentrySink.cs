// Stand-in for the Sentry.Serilog package (not served): the Serilog sink that hands log events on
// to the Sentry SDK (the served Sentry package).
using Serilog.Core;
using Serilog.Events;

namespace Sentry.Serilog;

public sealed class SentrySink : ILogEventSink, IDisposable
{
    private readonly SentrySerilogOptions _options;
    private readonly IDisposable? _sdk;

    public SentrySink(SentrySerilogOptions options)
    {
        _options = options;
        // An empty Dsn (the Local environment) leaves the SDK off, so nothing is sent.
        if (!string.IsNullOrEmpty(options.Dsn))
            _sdk = SentrySdk.Init(options);
    }

    public void Emit(LogEvent logEvent)
    {
        // Unlike Sentry.Serilog, which sends whenever the SDK is enabled, this stub drops
        // everything unless it started the SDK itself.
        if (_sdk is null || logEvent.Level < _options.MinimumBreadcrumbLevel)
            return;

        string message = Render(logEvent);
        string? logger = logEvent.Properties.TryGetValue("SourceContext", out LogEventPropertyValue? context) &&
                         context is ScalarValue { Value: string source } ? source : null;

        if (logEvent.Level < _options.MinimumEventLevel)
        {
            SentrySdk.AddBreadcrumb(message, logger, level: ToBreadcrumbLevel(logEvent.Level));
            return;
        }

        SentryEvent sentryEvent = new(logEvent.Exception)
        {
            Message = new SentryMessage { Message = logEvent.MessageTemplate.Text, Formatted = message },
            Level = ToSentryLevel(logEvent.Level),
            Logger = logger,
        };
        foreach ((string name, LogEventPropertyValue value) in logEvent.Properties)
            sentryEvent.SetExtra(name, value.ToString());
        SentrySdk.CaptureEvent(sentryEvent);
    }

    public void Dispose() => _sdk?.Dispose();

    private string Render(LogEvent logEvent)
    {
        if (_options.TextFormatter is null)
            return logEvent.RenderMessage();

        using StringWriter writer = new();
        _options.TextFormatter.Format(logEvent, writer);
        return writer.ToString();
    }

    private static SentryLevel ToSentryLevel(LogEventLevel level) => level switch
    {
        LogEventLevel.Fatal => SentryLevel.Fatal,
        LogEventLevel.Error => SentryLevel.Error,
        LogEventLevel.Warning => SentryLevel.Warning,
        LogEventLevel.Information => SentryLevel.Info,
        _ => SentryLevel.Debug,
    };

    private static BreadcrumbLevel ToBreadcrumbLevel(LogEventLevel level) => level switch
    {
        LogEventLevel.Fatal => BreadcrumbLevel.Fatal,
        LogEventLevel.Error => BreadcrumbLevel.Error,
        LogEventLevel.Warning => BreadcrumbLevel.Warning,
        LogEventLevel.Information => BreadcrumbLevel.Info,
        _ => BreadcrumbLevel.Debug,
    };
}
