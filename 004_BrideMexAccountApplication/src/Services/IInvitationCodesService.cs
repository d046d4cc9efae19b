#region Using Directives

using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Referral;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
/// Service for managing invitation code-related operations.
/// </summary>
public interface IInvitationCodesService
{
    /// <summary>
    /// Retrieves a list of invitation codes based on the provided filter and commissions asynchronously.
    /// </summary>
    /// <param name="filter">The filter to apply when retrieving invitation codes.</param>
    /// <param name="commissions">The commissions to apply when retrieving invitation codes.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the API response.</returns>
    Task<ApiResponseBase<List<InvitationCode>>> GetInvitationCodesAsync(
        OverviewFilter filter,
        List<CommissionScheme> commissions);

    /// <summary>
    /// Retrieves an availability request based on the provided title and cancellation token source asynchronously.
    /// </summary>
    /// <param name="s">The title of the availability request.</param>
    /// <param name="cts">The cancellation token source to control the cancellation of the request.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the API response.</returns>
    Task<ApiResponseBase<QueryAvailabilityResponse>> GetAvailabilityRequestAsync(
        string s,
        CancellationTokenSource cts);

    /// <summary>
    /// Asynchronously retrieves the commission schemes.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation. The task result contains the paginated response of commission schemes.</returns>
    Task<ApiResponseBase<PaginatedResponse<CommissionScheme>>> GetCommissionSchemesAsync();

    /// <summary>
    /// Asynchronously submits a new referral code to the system.
    /// </summary>
    /// <param name="title">The title of the referral code.</param>
    /// <param name="code">The referral.</param>
    /// <param name="commission">The commission scheme associated with this referral code.</param>
    /// <returns>A task representing the asynchronous operation, with the API response.</returns>
    Task<ApiResponseBase<NewReferralCodeResponse>> SubmitNewCodeAsync(
        string title,
        string code,
        CommissionScheme commission);

    /// <summary>
    /// Deletes an invitation code asynchronously.
    /// </summary>
    /// <param name="item">The invitation code to delete.</param>
    /// <returns>A task representing the asynchronous operation. The task result contains the API response.</returns>
    Task<ApiResponseBase<DeleteInvitationCodeResponse>> DeleteInvitationCodeAsync(InvitationCode item);

    /// <summary>
    /// Edits an existing referral code asynchronously.
    /// </summary>
    /// <param name="id">The ID of the referral code to edit.</param>
    /// <param name="title">The new title of the referral code.</param>
    /// <param name="code">The new referral.</param>
    /// <param name="commission">The new commission scheme.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the API response.</returns>
    Task<ApiResponseBase<NewReferralCodeResponse>> EditExistedCodeAsync(
        Guid id,
        string title,
        string code,
        CommissionScheme commission);
}
