namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a settings service for managing bridemex calls.
/// </summary>
public interface ICallSettingsService
{
    /// <summary>
    ///     Gets the speaker device asynchronously.
    /// </summary>
    /// <returns>A ValueTask representing the asynchronous operation that returns the speaker device.</returns>
    ValueTask<string> GetSpeakerDeviceAsync();

    /// <summary>
    ///     Sets the speaker device asynchronously.
    /// </summary>
    /// <param name="speakerDeviceId">The ID of the speaker device to set.</param>
    /// <returns>A Task representing the asynchronous operation.</returns>
    Task SetSpeakerDeviceAsync(string speakerDeviceId);
}
