/*
 * Referral commission endpoints: each waits half a second. The overview, rewards, withdrawal
 * history and settings then come from ReferralFakeData, and the filters are handed on unchanged.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Referral;
using BrideMex.Shared.FakeInfrastructure.FakeData;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices
{
    public class FakeCommissionService : ICommissionService
    {
        public async Task<ApiResponseBase<OverviewInfoResponse>> GetOverviewInfoAsync()
        {
            await Task.Delay(500);
            return ReferralFakeData.GetOverviewInfoResponse();
        }

        public async Task<ApiResponseBase<List<Reward>>> GetRewardsAsync(RewardFilter filter)
        {
            await Task.Delay(500);
            // Any filtering of rewards happens inside ReferralFakeData; nothing is trimmed or
            // paged here.
            return ReferralFakeData.GetRewardsResponse(filter);
        }

        public async Task<ApiResponseBase<PaginatedResponse<WithdrawHistory>>> GetWithdrawHistoriesAsync(
            WithdrawHistoryRequestFilter filter)
        {
            await Task.Delay(500);
            return ReferralFakeData.GetWithdrawHistoryResponse(filter);
        }

        /// <summary>
        /// The request is neither checked nor passed to ReferralFakeData, so nothing about the
        /// withdrawal is kept; the response has Success set and no Data.
        /// </summary>
        public async Task<ApiResponseBase<WithdrawResponse>> WithdrawAsync(WithdrawRequest request)
        {
            await Task.Delay(500);
            return new ApiResponseBase<WithdrawResponse>
            {
                Success = true
            };
        }

        public async Task<ApiResponseBase<CommissionSettingResponse>> GetCommissionSettingAsync()
        {
            await Task.Delay(500);
            return ReferralFakeData.GetCommissionSettingResponse();
        }
    }
}
