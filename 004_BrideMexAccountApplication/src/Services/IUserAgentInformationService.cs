#region Using Directives

using BrideMex.Account.Domain.Models;
#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents the User Agent information service.
/// </summary>
public interface IUserAgentInformationService
{
    /// <summary>
    ///     Gets the user agent information.
    /// </summary>
    UserAgentInformation UserAgent { get; }

    /// <summary>
    ///     Initializes the user agent information asynchronously.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task InitializeAsync();
}
