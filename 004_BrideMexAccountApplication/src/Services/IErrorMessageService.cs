#region Using Directives

using System.Collections.Generic;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing error messages.
/// </summary>
public interface IErrorMessageService
{
    /// <summary>
    ///     Retrieves the error message asynchronously based on the specified error code.
    /// </summary>
    /// <param name="code">The error code.</param>
    /// <param name="defaultValue">The default value to be returned if the specified code is not found.</param>
    /// <returns>The error message associated with the specified error code, or the default value if not found.</returns>
    ValueTask<string> GetMessageAsync(string code, IDictionary<string, string> defaultValue);

    /// <summary>
    ///     Retrieves the error message value asynchronously.
    /// </summary>
    /// <returns>The error message value as a task.</returns>
    Task<IDictionary<string, string>> GetErrorMessageListAsync();
}
