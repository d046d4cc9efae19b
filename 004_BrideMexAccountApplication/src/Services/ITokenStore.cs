namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a store for managing authentication tokens.
/// </summary>
public interface ITokenStore
{
    /// <summary>
    ///     Returns the access token asynchronously.
    /// </summary>
    /// <returns>
    ///     A <see cref="ValueTask{String}" /> representing the asynchronous operation.
    ///     The task result contains the access token.
    /// </returns>
    ValueTask<string?> AccessTokenAsync();
    
    /// <summary>
    ///     Returns the refresh token asynchronously.
    /// </summary>
    /// <returns>
    ///     A <see cref="ValueTask{String}" /> representing the asynchronous operation.
    ///     The task result contains the refresh token.
    /// </returns>
    ValueTask<string?> RefreshTokenAsync();
    
    /// <summary>
    ///     Gets the session ID asynchronously.
    /// </summary>
    /// <returns>
    ///     A <see cref="ValueTask{String}" /> representing the asynchronous operation.
    ///     The task result contains the session ID.
    /// </returns>
    ValueTask<string?> SessionIdAsync();

    /// <summary>
    ///     Sets the access token and refresh token asynchronously.
    /// </summary>
    /// <param name="accessToken">The access token.</param>
    /// <param name="refreshToken">The refresh token.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task SetTokensAsync(string accessToken, string refreshToken);
    
    /// <summary>
    ///     Sets the session Id asynchronously.
    /// </summary>
    /// <param name="sessionId">The session identifier.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task SetSessionIdAsync(string sessionId);

    /// <summary>
    ///     Cleans up any resources used by the token store asynchronously.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task CleanupAsync();
}
