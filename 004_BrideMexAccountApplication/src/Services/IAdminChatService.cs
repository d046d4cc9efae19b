namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for interacting with the admin chat.
/// </summary>
public interface IAdminChatService
{
    /// <summary>
    ///     Initiates the admin chat.
    /// </summary>
    public Task Initiate();

    /// <summary>
    ///     Opens the admin chat.
    /// </summary>
    public Task Open();

    /// <summary>
    ///     Closes the admin chat.
    /// </summary>
    public Task Close();

    /// <summary>
    ///     Toggles the admin chat.
    /// </summary>
    public Task Toggle();

    /// <summary>
    ///     Checks if the admin chat is open.
    /// </summary>
    /// <returns>True if the admin chat is open, otherwise false.</returns>
    public Task<bool> IsOpen();

    /// <summary>
    ///     Uninitializes the admin chat.
    /// </summary>
    public Task Uninitialize();
}
