#region Using Directives

using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Profile;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Service for managing user profiles.
/// </summary>
public interface IProfileService
{
    /// <summary>
    /// Retrieves the profile settings asynchronously.
    /// </summary>
    /// <returns>A task representing the asynchronous operation, with the result containing the API response.</returns>
    Task<ApiResponseBase<ProfileInfoResponse>> GetProfileSettingAsync();

    /// <summary>
    /// Updates the notification token and appleVoipToken for a user asynchronously.
    /// </summary>
    /// <param name="notificationToken">The notification token to update.</param>
    /// <param name="appleVoipNotificationToken">The apple voip token to update.</param>
    /// <returns>An API response indicating the success or failure of the operation.</returns>
    Task<ApiResponseBase<object>> UpdateNotificationTokenAsync(string? notificationToken = null, string? appleVoipNotificationToken = null);

    /// <summary>
    /// Sets the profile information for the user.
    /// </summary>
    /// <param name="userinfo">The profile information to be set.</param>
    /// <returns>The API response containing the updated profile information.</returns>    
    Task<ApiResponseBase<ProfileInfoResponse>> SetProfileSettingAsync(ProfileInfoRequest userinfo);
}
