/*
 * Builds the authorized rewards page by placing the referral side menu and a rewards component
 * inside the dashboard wrapper. The component receives delegates for rewards, balance figures,
 * user info, commission settings and withdrawal. Every call is backed by the commission service
 * except user info, which comes from the web user info service. The invitation codes service is
 * injected but not called in this class.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Account.Domain.Models.Referral;
using BrideMex.SharedUI.Components.Common.SubMenu;
using DashboardWrapperComponent = BrideMex.SharedUI.Components.DashboardWrapper;
using RewardsComponent = BrideMex.SharedUI.Components.Referral.Rewards;

namespace BrideMex.SharedUI.Pages.Referral;

[Route(ROUTE)]
[Authorize]
public class Rewards : ComponentBase
{
    protected const string ROUTE = "referral/rewards";

    [Inject]
    private IWebUserInfoService WebUserInfoService { get; set; }

    [Inject]
    private IInvitationCodesService InvitationCodesService { get; set; }

    [Inject]
    private ICommissionService CommissionService { get; set; }

    /// <summary>
    /// On failure a fresh response carries the service's error; otherwise, like the overview page,
    /// this counts only the items returned as the total.
    /// </summary>
    protected async Task<ApiResponseBase<PaginatedResponse<Reward>>> GetRewardsAsync(RewardFilter filter)
    {
        var result = await CommissionService.GetRewardsAsync(filter);

        // Two cases land here: a failed call, and a successful call that returned null data. The
        // new response carries only the error.
        if (!result.Success || result.Data == null)
        {
            return new ApiResponseBase<PaginatedResponse<Reward>> { Error = result.Error };
        }

        return new ApiResponseBase<PaginatedResponse<Reward>>
        {
            Success = true,
            Data = new PaginatedResponse<Reward>
            {
                Items = result.Data,
                TotalCount = result.Data.Count
            }
        };
    }

    /// <summary>
    /// Builds the rewards summary from the overview info rather than from a call of its own.
    /// Balance is copied from ReceivableEarning and Overall from TotalEarning. If the overview call
    /// fails, the fresh result is returned without the service's error.
    /// </summary>
    protected async Task<ApiResponseBase<RewardsInfoResponse>> GetRewardInfoAsync()
    {
        ApiResponseBase<RewardsInfoResponse> result = new();
        ApiResponseBase<OverviewInfoResponse> overview = await CommissionService.GetOverviewInfoAsync();

        if (!overview.Success)
        {
            return result;
        }

        // These lines write into result.Data and read overview.Data, so both must be non-null
        // objects at this point.
        result.Success = true;
        result.Data.Balance = overview.Data.ReceivableEarning;
        result.Data.Overall = overview.Data.TotalEarning;

        return result;
    }

    protected async Task<ApiResponseBase<WebUserInfoModel>> GetUserInfoAsync() => await WebUserInfoService.GetWebUserInfoAsync();

    /// <summary>
    /// The withdrawal request is passed straight through, and the service task is returned without
    /// awaiting it.
    /// </summary>
    protected Task<ApiResponseBase<WithdrawResponse>> WithdrawAsync(WithdrawRequest req) =>
        CommissionService.WithdrawAsync(req);

    private async Task<ApiResponseBase<CommissionSettingResponse>> GetCommissionSettingAsync() => await CommissionService.GetCommissionSettingAsync();

    /// <summary>
    /// The layout matches the overview page except for the "rewards" class and the component placed
    /// inside. Sequence numbers are fixed literals, and the parameter name strings must match the
    /// rewards component's parameters.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DashboardWrapperComponent>(0);
        builder.AddComponentParameter(1, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(2, "div");
            body.AddAttribute(3, "class", "d-flex");
            body.OpenComponent<ReferralMenu>(4);
            body.CloseComponent();
            body.AddMarkupContent(5, "\n        ");

            body.OpenElement(6, "div");
            body.AddAttribute(7, "class", "dash-content");
            body.OpenElement(8, "div");
            body.AddAttribute(9, "class", "app__content--inner my-8 rewards");

            body.OpenComponent<RewardsComponent>(10);
            // Explicit Func types turn each method group into an object that AddComponentParameter
            // accepts.
            body.AddComponentParameter(11, "GetRewardsAsync", new Func<RewardFilter, Task<ApiResponseBase<PaginatedResponse<Reward>>>>(GetRewardsAsync));
            body.AddComponentParameter(12, "GetRewardInfoAsync", new Func<Task<ApiResponseBase<RewardsInfoResponse>>>(GetRewardInfoAsync));
            body.AddComponentParameter(13, "GetUserInfoAsync", new Func<Task<ApiResponseBase<WebUserInfoModel>>>(GetUserInfoAsync));
            body.AddComponentParameter(14, "GetCommissionSettingAsync", new Func<Task<ApiResponseBase<CommissionSettingResponse>>>(GetCommissionSettingAsync));
            body.AddComponentParameter(15, "WithdrawAsync", new Func<WithdrawRequest, Task<ApiResponseBase<WithdrawResponse>>>(WithdrawAsync));
            body.CloseComponent();

            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
        }));
        builder.CloseComponent();
    }
}
