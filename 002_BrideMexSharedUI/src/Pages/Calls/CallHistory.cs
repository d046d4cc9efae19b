/*
 * Serves a call-history page. The routed component renders the shared dashboard shell with the
 * calls submenu. It hands a call-history list component a delegate that fetches filtered,
 * paginated history through the injected call service. The page keeps no state of its own: each
 * filter request from the list goes straight to the service, and the response comes back
 * unchanged.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CallHistory;
using BrideMex.SharedUI.Components;
using BrideMex.SharedUI.Components.CallHistory;
using BrideMex.SharedUI.Components.Common.SubMenu;

namespace BrideMex.SharedUI.Pages.Calls;

[Route(ROUTE)]
[Authorize(Policy = "ALL")]
public class CallHistory : ComponentBase {
    const string ROUTE = "calls/call-history";

    /// <summary>
    /// The framework fills injected properties before the component renders, which is why the call
    /// below uses the null-forgiving operator instead of a null check.
    /// </summary>
    [Inject]
    ICallService? CallService { get; set; }

    async Task<ApiResponseBase<PaginatedResponse<CallHistoryModel>>> GetCallHistoryFilterAsync(
        CallHistoryRequestFilter request
    ) {
        return await CallService!.GetCallHistoryFilterAsync(request);
    }

    /// <summary>
    /// Builds the tree by hand. The sequence numbers are fixed literals so the renderer can match
    /// frames between renders. Each Open must be paired with its Close in nesting order: six
    /// elements wrap the list component here.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<DashboardWrapper>(0);
        builder.AddAttribute(1, "Body", (RenderFragment)(body => {
            body.OpenElement(2, "div");
            body.AddAttribute(3, "class", "d-flex");
            body.OpenComponent<CallsMenu>(4);
            body.CloseComponent();
            body.AddMarkupContent(5, "\n        ");
            body.OpenElement(6, "div");
            body.AddAttribute(7, "class", "page-container");
            body.OpenElement(8, "div");
            body.AddAttribute(9, "class", "dash-content");
            body.OpenElement(10, "div");
            body.AddAttribute(11, "class", "d-flex");
            body.OpenElement(12, "div");
            body.AddAttribute(13, "class", "app__content--inner my-8 call-history");
            body.OpenElement(14, "span");
            body.OpenComponent<CallHistoryList>(15);
            body.AddComponentParameter(16, "GetCallHistoryFilter",
                new Func<CallHistoryRequestFilter, Task<ApiResponseBase<PaginatedResponse<CallHistoryModel>>>>(GetCallHistoryFilterAsync));
            body.CloseComponent();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
        }));
        builder.CloseComponent();
    }
}
