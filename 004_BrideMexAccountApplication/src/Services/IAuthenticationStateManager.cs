namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents the AuthenticationStateManager interface that defines methods for managing authentication state.
/// </summary>
public interface IAuthenticationStateManager
{
    /// <summary>
    ///     Sets the authentication state with the specified access token.
    /// </summary>
    /// <param name="accessToken">The access token used for authentication.</param>
    void Set(string accessToken);

    /// <summary>
    ///     Cleans up any resources used by the AuthenticationStateManager.
    /// </summary>
    void Cleanup();
}
