#region Using Directives

using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.LinkedPhoneNumber;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing linked phone numbers.
/// </summary>
public interface ILinkedPhoneNumbersService
{
    /// <summary>
    ///     Retrieves the linked phone numbers asynchronously.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation. The task result contains the linked phone numbers.</returns>
    Task<ApiResponseBase<PaginatedResponse<LinkedPhoneNumberModel>>> GetLinkedPhoneNumbersAsync();

    /// <summary>
    ///     Verifies the OTP (One-Time Password) asynchronously.
    /// </summary>
    /// <param name="otp">The OTP to be verified.</param>
    /// <returns>A task representing the asynchronous operation. The task result contains the API response with the verification result.</returns>
    Task<ApiResponseBase<OtpResponse>> VerifyOtpAsync(string otp);

    /// <summary>
    ///     Requests an OTP (One-Time Password) for the specified phone number asynchronously.
    /// </summary>
    /// <param name="phoneNumber">The phone number for which to request the OTP.</param>
    /// <returns>A task representing the asynchronous operation. The task result contains the API response with the OTP result.</returns>
    Task<ApiResponseBase<OtpResultDto>> RequestOtpAsync(string phoneNumber);

    /// <summary>
    ///     Deletes a linked phone number asynchronously.
    /// </summary>
    /// <param name="id">The ID of the linked phone number to delete.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the API response.</returns>
    Task<ApiResponseBase<DeleteLinkedPhoneNumberResponse>> DeleteLinkedPhoneNumberAsync(long id);

    /// <summary>
    ///     Reorders the linked phone numbers asynchronously.
    /// </summary>
    /// <param name="request">The update phone number request containing the new order of linked phone numbers.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the API response.</returns>
    Task<ApiResponseBase<ReorderLinkedPhoneNumbersResponse>> ReorderLinkedPhoneNumbersAsync(
        UpdatePhoneNumberRequest request);
}
