namespace BrideMex.Account.Application.Services;

/// <summary>
/// Service for handling authentication.
/// </summary>
public interface IAuthenticationService
{
    /// <summary>
    /// Performs a login operation using the provided access token and refresh token.
    /// </summary>
    /// <param name="accessToken">The access token used for authentication.</param>
    /// <param name="refreshToken">The refresh token used for authentication.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    public Task Login(string accessToken, string refreshToken);

    /// <summary>
    /// Logs out the current user.
    /// </summary>
    public Task Logout();
}
