#region Using Directives

using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Callback;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for handling callbacks.
/// </summary>
public interface ICallbackService
{
    /// <summary>
    ///     Initiates a callback asynchronously.
    /// </summary>
    /// <param name="request">The callback request.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the callback response.</returns>
    Task<ApiResponseBase<CallbackResponse>> InitCallbackAsync(CallbackRequest request);

    /// <summary>
    ///     Cancels a callback asynchronously.
    /// </summary>
    /// <param name="callbackId">The ID of the callback to be canceled.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the cancel callback response.</returns>
    Task<ApiResponseBase<CancelCallbackResponse>> CancelCallbackAsync(long callbackId);

    /// <summary>
    ///     Retrieves the user's phone book asynchronously.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation. The task result contains the phone book response. </returns>
    Task<ApiResponseBase<PhoneBookResponse>> GetUserPhoneBookAsync();
}
