#region Using Directives

using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Referral;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a interface for managing commissions.
/// </summary>
public interface ICommissionService
{
    /// <summary>
    ///     Asynchronously retrieves the overview information of commissions.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation. The task result contains the overview information of commissions.</returns>
    Task<ApiResponseBase<OverviewInfoResponse>> GetOverviewInfoAsync();

    /// <summary>
    ///     Asynchronously retrieves the rewards based on the specified filter.
    /// </summary>
    /// <param name="filter">The filter used to retrieve the rewards.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the retrieved rewards.</returns>
    Task<ApiResponseBase<List<Reward>>> GetRewardsAsync(RewardFilter filter);

    /// <summary>
    ///     Retrieves the withdraw histories based on the specified filter.
    /// </summary>
    /// <param name="filter">The filter used to retrieve the withdraw histories.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains a paginated response of withdraw histories.</returns>
    Task<ApiResponseBase<PaginatedResponse<WithdrawHistory>>> GetWithdrawHistoriesAsync(
        WithdrawHistoryRequestFilter filter);

    /// <summary>
    ///     Executes the withdraw operation asynchronously.
    /// </summary>
    /// <param name="request">The withdraw request.</param>
    /// <returns>A task representing the asynchronous operation, with the API response containing the withdraw response.</returns>
    Task<ApiResponseBase<WithdrawResponse>> WithdrawAsync(WithdrawRequest request);

    /// <summary>
    ///     Asynchronously retrieves the commission setting.
    /// </summary>
    /// <returns>A task representing the asynchronous operation. The task result contains the commission setting response.</returns>
    Task<ApiResponseBase<CommissionSettingResponse>> GetCommissionSettingAsync();
}
