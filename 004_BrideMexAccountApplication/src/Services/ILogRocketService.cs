namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for interacting with LogRocket.
/// </summary>
public interface ILogRocketService
{
    /// <summary>
    ///     Initiates the LogRocket service.
    /// </summary>
    Task Initiate();

    /// <summary>
    ///     Identifies the current user in LogRocket.
    /// </summary>
    Task Identify();

    /// <summary>
    ///     Logs an exception message to LogRocket.
    /// </summary>
    /// <param name="ex">The exception to log.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task Log(Exception ex);
    
    /// <summary>
    ///     Logs out the current user from LogRocket.
    /// </summary>
    Task Logout();
}
