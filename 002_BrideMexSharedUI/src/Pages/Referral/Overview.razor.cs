/*
 * Builds the authorized referral overview page by placing the referral side menu and an
 * invitation-codes component inside the dashboard wrapper. The child component gets one delegate
 * for each operation it needs, and it decides when to call them. Each delegate forwards to one of
 * three injected services: invitation codes, commissions or web user info. The only reshaping
 * happens in GetInvitationCodesAsync, which wraps the plain list the service returns into a
 * paginated response.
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
using InvitationCodesComponent = BrideMex.SharedUI.Components.Referral.InvitationCodes;

namespace BrideMex.SharedUI.Pages.Referral;

[Route(ROUTE)]
[Authorize]
public class Overview : ComponentBase
{
    protected const string ROUTE = "referral/overview";

    [Inject]
    private IInvitationCodesService InvitationServices { get; set; }

    [Inject]
    private ICommissionService CommissionService { get; set; }

    [Inject]
    private IWebUserInfoService WebUserInfoService { get; set; }

    /// <summary>
    /// TotalCount is only the number of items returned in this call, not a total held by the
    /// server. If the service returns 10 codes, TotalCount is 10, and an empty list still succeeds
    /// with TotalCount 0.
    /// </summary>
    protected async Task<ApiResponseBase<PaginatedResponse<InvitationCode>>> GetInvitationCodesAsync(OverviewFilter filter, List<CommissionScheme> commissions)
    {
        var response = await InvitationServices.GetInvitationCodesAsync(filter, commissions);

        // Success and Error follow what the service reported, and Data stays null when the service
        // returned no items.
        return new ApiResponseBase<PaginatedResponse<InvitationCode>> { Success = response.Success && response.Data != null, Error = response.Error, Data = response.Data == null ? null : new PaginatedResponse<InvitationCode> { Items = response.Data, TotalCount = response.Data.Count } };
    }

    protected async Task<ApiResponseBase<OverviewInfoResponse>> GetOverviewInfoAsync() => await CommissionService.GetOverviewInfoAsync();

    protected async Task<ApiResponseBase<WebUserInfoModel>> GetUserInfoAsync() => await WebUserInfoService.GetWebUserInfoAsync();

    /// <summary>
    /// The caller creates and owns the CancellationTokenSource, and it is handed to the service
    /// unchanged rather than as a token.
    /// </summary>
    protected async Task<ApiResponseBase<QueryAvailabilityResponse>> QueryAvailabilityRequestAsync(string code, CancellationTokenSource cts) => await InvitationServices.GetAvailabilityRequestAsync(code, cts);

    protected async Task<ApiResponseBase<PaginatedResponse<CommissionScheme>>> GetCommissionSchemesAsync() => await InvitationServices.GetCommissionSchemesAsync();

    protected async Task<ApiResponseBase<NewReferralCodeResponse>> SubmitNewCodeAsync(string title, string code, CommissionScheme commission) =>
    await InvitationServices.SubmitNewCodeAsync(title, code, commission);

    /// <summary>
    /// This method and the delete below return the service task without awaiting it. An exception
    /// the service throws before producing its task therefore reaches the caller at call time, not
    /// at await time.
    /// </summary>
    protected Task<ApiResponseBase<NewReferralCodeResponse>> EditExistedCodeAsync(Guid id, string title, string code, CommissionScheme commission) => InvitationServices.EditExistedCodeAsync(id, title, code, commission);

    protected Task<ApiResponseBase<DeleteInvitationCodeResponse>> DeleteInvitationCodeAsync(InvitationCode item) => InvitationServices.DeleteInvitationCodeAsync(item);

    /// <summary>
    /// Although this member is private, the child still reaches it through the delegate passed at
    /// sequence 15.
    /// </summary>
    private async Task<ApiResponseBase<CommissionSettingResponse>> GetCommissionSettingAsync() => await CommissionService.GetCommissionSettingAsync();

    /// <summary>
    /// The render tree is written by hand, so its sequence numbers are fixed literals that Blazor's
    /// diffing matches between renders. Each parameter name string must match a parameter on the
    /// child component, or rendering fails.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DashboardWrapperComponent>(0);
        // The wrapper takes the whole page content as a RenderFragment named Body, and the lambda
        // builds that content into the builder the wrapper supplies.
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
            body.AddAttribute(9, "class", "app__content--inner my-8 overview");

            body.OpenComponent<InvitationCodesComponent>(10);
            // AddComponentParameter takes an object, so each method group needs an explicit Func
            // type before it can be passed.
            body.AddComponentParameter(11, "GetInvitationCodesAsync", new Func<OverviewFilter, List<CommissionScheme>, Task<ApiResponseBase<PaginatedResponse<InvitationCode>>>>(GetInvitationCodesAsync));
            body.AddComponentParameter(12, "GetOverviewInfoAsync", new Func<Task<ApiResponseBase<OverviewInfoResponse>>>(GetOverviewInfoAsync));
            body.AddComponentParameter(13, "GetUserInfoAsync", new Func<Task<ApiResponseBase<WebUserInfoModel>>>(GetUserInfoAsync));
            body.AddComponentParameter(14, "GetCommissionSchemesAsync", new Func<Task<ApiResponseBase<PaginatedResponse<CommissionScheme>>>>(GetCommissionSchemesAsync));
            body.AddComponentParameter(15, "GetCommissionSettingAsync", new Func<Task<ApiResponseBase<CommissionSettingResponse>>>(GetCommissionSettingAsync));
            body.AddComponentParameter(16, "SubmitNewCodeAsync", new Func<string, string, CommissionScheme, Task<ApiResponseBase<NewReferralCodeResponse>>>(SubmitNewCodeAsync));
            body.AddComponentParameter(17, "EditExistedCodeAsync", new Func<Guid, string, string, CommissionScheme, Task<ApiResponseBase<NewReferralCodeResponse>>>(EditExistedCodeAsync));
            body.AddComponentParameter(18, "DeleteInvitationCodeAsync", new Func<InvitationCode, Task<ApiResponseBase<DeleteInvitationCodeResponse>>>(DeleteInvitationCodeAsync));
            body.AddComponentParameter(19, "QueryAvailabilityRequestAsync", new Func<string, CancellationTokenSource, Task<ApiResponseBase<QueryAvailabilityResponse>>>(QueryAvailabilityRequestAsync));
            body.CloseComponent();

            // These three closes end the inner content div, the dash-content div and the outer
            // d-flex div, in reverse order of opening. Every Open call must have a matching Close.
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
        }));
        builder.CloseComponent();
    }
}
