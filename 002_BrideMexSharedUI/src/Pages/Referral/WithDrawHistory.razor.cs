/*
 * Builds the authorized withdrawal-history page by placing the referral side menu and a history
 * component inside the dashboard wrapper. The component gets a single delegate that passes its
 * filter to the commission service and returns the paginated result unchanged.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Referral;
using BrideMex.SharedUI.Components.Common.SubMenu;
using DashboardWrapperComponent = BrideMex.SharedUI.Components.DashboardWrapper;
using WithdrawHistoryComponent = BrideMex.SharedUI.Components.Referral.WithdrawHistory;

namespace BrideMex.SharedUI.Pages.Referral;

[Route(ROUTE)]
[Authorize]
public class WithdrawHistory : ComponentBase
{
    protected const string ROUTE = "referral/withdraw-history";

    [Inject]
    private ICommissionService CommissionService { get; set; }

    /// <summary>
    /// The history item type is fully qualified because this page class is itself named
    /// WithdrawHistory. The bare name would resolve to the page, not the model.
    /// </summary>
    private Task<ApiResponseBase<PaginatedResponse<Account.Domain.Models.Referral.WithdrawHistory>>> GetWithdrawHistoryFilter(WithdrawHistoryRequestFilter filter) => CommissionService.GetWithdrawHistoriesAsync(filter);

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
            body.AddAttribute(9, "class", "app__content--inner my-8 withdraw-history");

            body.OpenComponent<WithdrawHistoryComponent>(10);
            // The delegate type repeats the qualified name for the same reason, and the parameter
            // name must match the history component's parameter.
            body.AddComponentParameter(11, "GetWithdrawHistoryFilter", new Func<WithdrawHistoryRequestFilter, Task<ApiResponseBase<PaginatedResponse<Account.Domain.Models.Referral.WithdrawHistory>>>>(GetWithdrawHistoryFilter));
            body.CloseComponent();

            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
        }));
        builder.CloseComponent();
    }
}
