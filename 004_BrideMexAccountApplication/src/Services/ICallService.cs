#region Using Directives

using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CallHistory;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing calls.
/// </summary>
public interface ICallService
{
    /// <summary>
    ///     Retrieves the call history filter asynchronously.
    /// </summary>
    /// <param name="request">The request to filter the call history.</param>
    /// <param name="cancellationToken">The cancellation token to cancel the operation.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the call history filter.</returns>
    Task<ApiResponseBase<PaginatedResponse<CallHistoryModel>>> GetCallHistoryFilterAsync(
        CallHistoryRequestFilter request,
        CancellationToken cancellationToken = default);

    /// <summary>
    ///     Retrieves the last call history asynchronously.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation. The task result contains the last call history.</returns>
    Task<ApiResponseBase<List<CallHistoryModel>>> GetLastCallHistory();
}
