/*
 * Serves the cloud SIM card purchase page. The routed component renders the dashboard shell with a
 * fixed breadcrumb trail. It hands a purchase component six delegates: carriers, card listings,
 * price details, payment methods, invoice creation and shared SIM activation info. Each delegate
 * forwards its argument to one injected service and returns the response unchanged, so all loading
 * and ordering decisions belong to the purchase component.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BrideMex.Account.Application.Dto.Account;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.Account.Domain.Models.Payment;
using BrideMex.SharedUI.Components;
using BrideMex.SharedUI.Components.CloudSimCard;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Pages.Calls;

[Route(ROUTE)]
[Authorize]
public class CloudSimCard : ComponentBase {
    /// <summary>
    /// Sits at the top level rather than under calls/, although the class lives in the calls
    /// namespace.
    /// </summary>
    const string ROUTE = "cloud-sim-card";

    [Inject]
    ICloudSimCardOrdersService? CloudSimCardOrdersService { get; set; }

    [Inject]
    IPaymentMethodsService? PaymentMethodsService { get; set; }

    /// <summary>
    /// MudBlazor breadcrumb items built from resource strings. Only the first links anywhere, to
    /// dashboard; the other two have an empty target and are marked disabled.
    /// </summary>
    readonly List<BreadcrumbItem> _breadcrumbItems = [
        new(CloudSimCardResource.Dashboard, "dashboard"),
        new(CloudSimCardResource.CloudSimCard, string.Empty, true),
        new(CloudSimCardResource.Purchase, string.Empty, true)
    ];

    /// <summary>
    /// Forwards the flag unchanged; the child chooses whether the carrier summary is requested in
    /// the original currency.
    /// </summary>
    async Task<
        ApiResponseBase<MetaResponse<GetCarrierSummaryResult>>
    > GetCarrierSummary(bool originalCurrency) {
        return await CloudSimCardOrdersService!.GetCarrierSummaryAsync(originalCurrency);
    }

    async Task<
        ApiResponseBase<MetaResponse<GetCloudSimCardsResult>>
    > GetCloudSimCards(GetCloudSimCardsRequest request) {
        return await CloudSimCardOrdersService!.GetCloudSimCardsAsync(request);
    }

    async Task<ApiResponseBase<GetCloudSimCardPriceDetailsResult>>
        GetPriceInfo(GetCloudSimCardPriceDetailsRequest request) {
        return await CloudSimCardOrdersService!.GetPriceDetailsAsync(request);
    }

    /// <summary>
    /// Payment methods come from a separate injected service, not the cloud SIM card orders
    /// service.
    /// </summary>
    async Task<ApiResponseBase<PaginatedResponse<PaymentMethod>>> GetPaymentMethods() {
        return await PaymentMethodsService!.GetPaymentMethodsAsync();
    }

    async Task<ApiResponseBase<CreateCloudSimCardInvoiceResult>> CreateInvoice(
        CreateCloudSimCardInvoiceRequest request
    ) {
        return await CloudSimCardOrdersService!.CreateInvoiceAsync(request);
    }

    /// <summary>
    /// Maps to the service's SharedOptionsAsync call, whose result type carries the shared SIM
    /// activation info.
    /// </summary>
    async Task<ApiResponseBase<GetSharedSimActivationInfoResult>>
        GetSharedSimActivationInfo() {
        return await CloudSimCardOrdersService!.SharedOptionsAsync();
    }

    /// <summary>
    /// Unlike the calls pages, this renders no submenu and passes the breadcrumbs to the shell as a
    /// parameter. Two elements wrap the purchase component, and fixed sequence numbers keep diffing
    /// stable across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        builder.OpenComponent<DashboardWrapper>(0);
        builder.AddComponentParameter(1, "BreadcrumbsItems", _breadcrumbItems);
        builder.AddAttribute(2, "Body", (RenderFragment)(body => {
            body.OpenElement(3, "div");
            body.AddAttribute(4, "class", "d-flex");
            body.OpenElement(5, "div");
            body.AddAttribute(6, "class", "app__content--inner cloud-sim-card scalable");
            body.OpenComponent<CloudSimCardPurchase>(7);
            body.AddComponentParameter(8, "GetCarrierSummary",
                new Func<bool, Task<ApiResponseBase<MetaResponse<GetCarrierSummaryResult>>>>(GetCarrierSummary));
            body.AddComponentParameter(9, "GetCloudSimCards",
                new Func<GetCloudSimCardsRequest, Task<ApiResponseBase<MetaResponse<GetCloudSimCardsResult>>>>(GetCloudSimCards));
            body.AddComponentParameter(10, "GetPriceInfo",
                new Func<GetCloudSimCardPriceDetailsRequest, Task<ApiResponseBase<GetCloudSimCardPriceDetailsResult>>>(GetPriceInfo));
            body.AddComponentParameter(11, "CreateInvoice",
                new Func<CreateCloudSimCardInvoiceRequest, Task<ApiResponseBase<CreateCloudSimCardInvoiceResult>>>(CreateInvoice));
            body.AddComponentParameter(12, "GetPaymentMethods",
                new Func<Task<ApiResponseBase<PaginatedResponse<PaymentMethod>>>>(GetPaymentMethods));
            body.AddComponentParameter(13, "GetSharedSimActivationInfo",
                new Func<Task<ApiResponseBase<GetSharedSimActivationInfoResult>>>(GetSharedSimActivationInfo));
            body.CloseComponent();
            body.CloseElement();
            body.CloseElement();
        }));
        builder.CloseComponent();
    }
}
