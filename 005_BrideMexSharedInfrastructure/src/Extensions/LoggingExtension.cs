/*
 * Adds a logging helper that records a service exception together with its structured error code
 * and error type.
 */
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Shared.Infrastructure.Extensions;

public static class LoggingExtension
{
    /// <summary>
    /// CallerMemberName fills methodName with the calling method's name unless it is passed
    /// explicitly.
    /// </summary>
    public static void LogServiceException(
        this ILogger logger,
        Exception exception,
        Error errorCode,
        [CallerMemberName] string methodName = "")
    {
        // methodName fills the {ServiceName} placeholder, so the log entry names the calling
        // method.
        logger.LogError(exception,
            "An exception of type {ExceptionType} occurred in the {ServiceName} service " +
            "with error code {ErrorCode} (Type: {ErrorType})",
            exception.GetType().Name,
            methodName,
            errorCode.FormattedCode,
            errorCode.Type);
    }
}
