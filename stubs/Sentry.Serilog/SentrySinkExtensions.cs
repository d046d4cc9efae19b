// Stand-in for the Sentry.Serilog package (not served): the WriteTo.Sentry(...) registration of
// the sink.
using Sentry.Serilog;
using Serilog.Configuration;

namespace Serilog;

public static class SentrySinkExtensions
{
    public static LoggerConfiguration Sentry(this LoggerSinkConfiguration writeTo, Action<SentrySerilogOptions> configure)
    {
        SentrySerilogOptions options = new();
        configure(options);
        return writeTo.Sink(new SentrySink(options));
    }
}
