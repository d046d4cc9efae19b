namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing platform storage.
/// </summary>
public interface IPlatformStorageService
{
    /// <summary>
    ///     Determines if the specified key exists in the platform storage.
    /// </summary>
    /// <param name="key">The key to check.</param>
    /// <returns>True if the key exists, otherwise false.</returns>
    bool ContainsKey(string key);

    /// <summary>
    ///     Removes the value associated with the specified key from the platform storage.
    /// </summary>
    /// <param name="key">The key of the value to remove.</param>
    void Remove(string key);

    /// <summary>
    ///     Clears all values from the platform storage.
    /// </summary>
    void Clear();

    /// <summary>
    ///     Sets the value associated with the specified key in the platform storage.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="key">The key of the value to set.</param>
    /// <param name="value">The value to set.</param>
    void Set<T>(string key, T value);

    /// <summary>
    ///     Gets the value associated with the specified key from the platform storage.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="key">The key of the value to get.</param>
    /// <param name="defaultValue">The default value to return if the key does not exist.</param>
    /// <returns>The value associated with the specified key, or the default value if the key does not exist.</returns>
    T Get<T>(string key, T defaultValue);
}
