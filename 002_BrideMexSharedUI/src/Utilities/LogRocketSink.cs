/*
 * Serilog sink that forwards only the exception attached to a log event to the LogRocket service;
 * events without an exception are dropped whatever their level.
 */
using Serilog.Core;
using Serilog.Events;
using BrideMex.Account.Application.Services;

namespace BrideMex.SharedUI.Utilities;

public class LogRocketSink : ILogEventSink
{
    private ILogRocketService logRocketService;

    public LogRocketSink(ILogRocketService logRocketService)
    {
        this.logRocketService = logRocketService;
    }

    public void Emit(LogEvent logEvent)
    {
        if (logEvent.Exception != null)
        {
            logRocketService.Log(logEvent.Exception);
        }
    }
}
