#pragma warning disable 1591

namespace BrideMex.SharedUI.Pages.Business
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Authorization;
    using Fluxor;
    using BrideMex.SharedUI.Components;
    using BrideMex.SharedUI.Components.Business;
    using BrideMex.Account.Application.Services;
    using BrideMex.Account.Application.Services.Business;
    using BrideMex.Account.Application.Dto.Business;
    using BrideMex.Account.Application.Dto.Business.BusinessSubscriptions;
    using BrideMex.Account.Application.Dto.Invoices;
    using BrideMex.Account.Application.Dto.Orders;
    using BrideMex.Account.Domain.Models.ApiResponseModels;
    using BrideMex.Account.Domain.Models.Payment;
    using BrideMex.Account.Domain.Models.CloudSimCard;
    using BrideMex.Web.Infrastructure.Stores.Profile;
    using BrideMex.Web.Infrastructure.Stores.BusinessOnboarding;

    [global::Microsoft.AspNetCore.Components.RouteAttribute("business-onboarding")]
    [global::Microsoft.AspNetCore.Authorization.AuthorizeAttribute(Policy = "BUSINESS_OWNER")]
    public partial class BusinessPage : ComponentBase
    {
        #pragma warning disable 1998
        /// <summary>
        /// Blazor's diff matches these sequence numbers across renders. Keep each number fixed and
        /// increasing, and give a new parameter a new number rather than renumbering the ones after
        /// it.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            builder.OpenComponent<global::BrideMex.SharedUI.Components.DashboardWrapper>(0);
            // The onboarding page is shown inside the dashboard wrapper but without its navigation
            // menu.
            builder.AddComponentParameter(1, "HideNavMenu", true);
            builder.AddAttribute(2, "Body", (Microsoft.AspNetCore.Components.RenderFragment)((builder2) => {
                builder2.OpenElement(3, "div");
                builder2.AddAttribute(4, "class", "app__content--inner pa-4 dashboard");
                // Every server call reaches BusinessOnboarding as a delegate to a method of this
                // page. Each string name must match a parameter of that component, and Blazor
                // throws at render time when it does not. Each cast fixes the exact Func type the
                // parameter expects.
                builder2.OpenComponent<global::BrideMex.SharedUI.Components.Business.BusinessOnboarding>(5);
                builder2.AddComponentParameter(6, "AddBusiness", (global::System.Func<global::BrideMex.Account.Application.Dto.Business.CreateBusinessRequest, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Application.Dto.Business.BusinessResultDto>>>)(
                               AddBusinessAsync
                    ));
                builder2.AddComponentParameter(7, "GetBusinesses", (global::System.Func<global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::System.Collections.Generic.IEnumerable<global::BrideMex.Account.Application.Dto.Business.BusinessInfoDto>>>>)(
                                  GetBusinessesAsync
                    ));
                builder2.AddComponentParameter(8, "IsAvailableSubdomain", (global::System.Func<global::System.String, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::System.Boolean>>>)(
                                      IsAvailableSubdomainAsync
                    ));
                builder2.AddComponentParameter(9, "GetBusinessExtensionRanges", (global::System.Func<global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::System.Collections.Generic.IEnumerable<global::BrideMex.Account.Application.Dto.Business.ExtensionRangeDto>>>>)(
                                               GetBusinessExtensionRangesAsync
                    ));
                // Page number and page size may be null and are passed to the service unchanged.
                builder2.AddComponentParameter(10, "GetBusinessUsersList", (global::System.Func<global::System.Guid, global::System.Nullable<global::System.Int32>, global::System.Nullable<global::System.Int32>, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Application.Dto.Business.BusinessUsersListDto>>>)(
                                          GetBusinessUserListAsync
                    ));
                // A null currency flag is passed on as null, not as false.
                builder2.AddComponentParameter(11, "GetSubscriptionPlans", (global::System.Func<global::System.Nullable<global::System.Boolean>, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::System.Collections.Generic.IEnumerable<global::BrideMex.Account.Application.Dto.Business.SubscriptionPlanDto>>>>)(
                                           GetSubscriptionPlansAsync
                    ));
                builder2.AddComponentParameter(12, "GetCarrierSummary", (global::System.Func<global::System.Boolean, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Domain.Models.ApiResponseModels.MetaResponse<global::BrideMex.Account.Domain.Models.CloudSimCard.GetCarrierSummaryResult>>>>)(
                                      GetCarrierSummary
                    ));
                builder2.AddComponentParameter(13, "GetCloudSimCards", (global::System.Func<global::BrideMex.Account.Domain.Models.CloudSimCard.GetCloudSimCardsRequest, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Domain.Models.ApiResponseModels.MetaResponse<global::BrideMex.Account.Domain.Models.CloudSimCard.GetCloudSimCardsResult>>>>)(
                                     GetCloudSimCards
                    ));
                builder2.AddComponentParameter(14, "GetPriceInfo", (global::System.Func<global::BrideMex.Account.Domain.Models.CloudSimCard.GetCloudSimCardPriceDetailsRequest, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Domain.Models.CloudSimCard.GetCloudSimCardPriceDetailsResult>>>)(
                                      GetPriceInfo
                    ));
                builder2.AddComponentParameter(15, "GetPaymentMethods", (global::System.Func<global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Domain.Models.ApiResponseModels.PaginatedResponse<global::BrideMex.Account.Domain.Models.Payment.PaymentMethod>>>>)(
                                       GetPaymentMethods
                    ));
                builder2.AddComponentParameter(16, "AddBusinessUsers", (global::System.Func<global::BrideMex.Account.Application.Dto.Business.ExtensionDto, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::System.Guid>>>)(
                                   AddBusinessUserAsync
                    ));
                builder2.AddComponentParameter(17, "UpdateBusinessUsers", (global::System.Func<global::BrideMex.Account.Application.Dto.Business.ExtensionDto, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::System.Object>>>)(
                                      UpdateBusinessUserAsync
                    ));
                builder2.AddComponentParameter(18, "DeleteBusinessUsers", (global::System.Func<global::BrideMex.Account.Application.Dto.Business.ExtensionDto, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::System.Object>>>)(
                                      DeleteBusinessUserAsync
                    ));
                builder2.AddComponentParameter(19, "GetBusinessSubscriptions", (global::System.Func<global::System.Guid, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Application.Dto.Business.BusinessSubscriptions.SubscriptionListResultDto>>>)(
                                       GetBusinessSubscriptionsAsync
                    ));
                builder2.AddComponentParameter(20, "UpdateBusinessSubscriptions", (global::System.Func<global::BrideMex.Account.Application.Dto.Business.UpdateBusinessUserSubscriptionRequest, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::System.Object>>>)(
                                         UpdateBusinessSubscriptionsAsync
                    ));
                builder2.AddComponentParameter(21, "AddBusinessOrders", (global::System.Func<global::BrideMex.Account.Application.Dto.Business.CreateSubscriptionOrderRequest, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Application.Dto.Business.OrderIdentifierDto>>>)(
                                      AddBusinessOrdersAsync
                    ));
                builder2.AddComponentParameter(22, "CloudSimCardOrders", (global::System.Func<global::System.Collections.Generic.List<global::BrideMex.Account.Domain.Models.CloudSimCard.CloudsimCardOrdersRequest>, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Application.Dto.Business.OrderIdentifierDto>>>)(
                                       CloudSimCardOrdersAsync
                    ));
                // Top-ups go through the accounts service, not the orders service.
                builder2.AddComponentParameter(23, "TopupOrder", (global::System.Func<global::System.Decimal, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Application.Dto.Business.OrderIdentifierDto>>>)(
                                CreateTopupOrderAsync
                    ));
                builder2.AddComponentParameter(24, "GetPriceSummary", (global::System.Func<global::BrideMex.Account.Application.Dto.Orders.OrdersPriceSummaryRequest, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Application.Dto.Orders.OrdersPriceSummaryResultDto>>>)(
                                       GetPriceSummaryAsync
                    ));
                builder2.AddComponentParameter(25, "CreateInvoice", (global::System.Func<global::BrideMex.Account.Application.Dto.Invoices.CreateInvoiceRequest, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Application.Dto.Invoices.CreateInvoiceDto>>>)(
                                CreateInvoiceAsync
                    ));
                builder2.AddComponentParameter(26, "GetSharedSimActivationInfo", (global::System.Func<global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Domain.Models.CloudSimCard.GetSharedSimActivationInfoResult>>>)(
                                       GetSharedSimActivationInfo
                    ));
                // The private UpdateBusinessAsync works here because the component only ever
                // receives the delegate.
                builder2.AddComponentParameter(27, "UpdateBusiness", (global::System.Func<global::System.Guid, global::BrideMex.Account.Application.Dto.Business.UpdateBusinessRequest, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::System.Object>>>)(
                                UpdateBusinessAsync
                    ));
                // Close the component before the div: both must close in the reverse order they
                // were opened.
                builder2.CloseComponent();
                builder2.CloseElement();
            }
            ))
            ;
            builder.CloseComponent();
        }
        #pragma warning restore 1998
#nullable restore
       

    /// <summary>
    /// This must stay equal to the RouteAttribute value above; change both together.
    /// </summary>
    protected const string ROUTE = "business-onboarding";
    /// <summary>
    /// Blazor sets the [Inject] properties before OnInitialized runs, so the methods below use them
    /// without null checks.
    /// </summary>
    [Inject]
    private IBusinessService? BusinessService { get; set; }
    [Inject]
    private IBusinessUserService? BusinessUserService { get; set; }
    [Inject]
    private IBusinessSubscriptionsService? BusinessSubscriptions { get; set; }
    [Inject]
    private IBusinessOrdersService? BusinessOrdersService { get; set; }
    [Inject]
    private ICloudSimCardOrdersService? CloudSimCardOrdersService { get; set; }
    [Inject]
    private IPaymentMethodsService? PaymentMethodsService { get; set; }
    [Inject]
    private IAccountsService? AccountsService { get; set; }
    [Inject]
    private IOrdersService? OrdersService { get; set; }
    [Inject]
    private IInvoicesService? InvoiceService { get; set; }
    [Inject]
    private BrideMex.Account.Application.Common.Options.ApplicationOptions Application { get; set; }
    [Inject]
    private IState<ProfileState>? ProfileState { get; set; }
    [Inject]
    private IState<StepState>? OnboardingState { get; set; }
    [Inject]
    private NavigationManager? NavigationManager { get; set; }

    /// <summary>
    /// An owner who already has a business and whose onboarding state is at step 8 is sent to the
    /// dashboard instead of staying here.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        if (ProfileState.Value.HasBusiness && OnboardingState.Value.Step == 8)
        {
            // With false, navigation stays client-side without a full reload. "dashboard" resolves
            // against the app's base URI.
            NavigationManager.NavigateTo("dashboard", false);
        }
    }
    protected async Task<ApiResponseBase<bool>> IsAvailableSubdomainAsync(string subdomain)
    {
        return await BusinessService.IsAvailableSubdomainAsync(subdomain);
    }

    protected async Task<ApiResponseBase<IEnumerable<BusinessInfoDto>>> GetBusinessesAsync()
    {
        return await BusinessService.GetBusinessesAsync();
    }

    protected async Task<ApiResponseBase<BusinessResultDto>> AddBusinessAsync(CreateBusinessRequest createBusinessRequest)
    {
        return await BusinessService.AddBusinessAsync(createBusinessRequest);
    }

    protected async Task<ApiResponseBase<IEnumerable<ExtensionRangeDto>>> GetBusinessExtensionRangesAsync()
    {
        return await BusinessUserService.GetBusinessExtensionRangesAsync();
    }

    protected async Task<ApiResponseBase<IEnumerable<SubscriptionPlanDto>>> GetSubscriptionPlansAsync(bool? originCurrency)
    {
        return await BusinessOrdersService.GetSubscriptionPlansAsync(originCurrency);
    }

    protected async Task<ApiResponseBase<BusinessUsersListDto>> GetBusinessUserListAsync(Guid businessId, int? pageNumber, int? pageSize)
    {
        return await BusinessUserService.GetBusinessUsersAsync(businessId, pageNumber, pageSize);
    }

    protected async Task<ApiResponseBase<MetaResponse<GetCarrierSummaryResult>>> GetCarrierSummary(bool originalCurrency)
    {
        return await CloudSimCardOrdersService!.GetCarrierSummaryAsync(originalCurrency);
    }

    protected async Task<ApiResponseBase<MetaResponse<GetCloudSimCardsResult>>> GetCloudSimCards(GetCloudSimCardsRequest request)
    {
        return await CloudSimCardOrdersService!.GetCloudSimCardsAsync(request);
    }

    protected async Task<ApiResponseBase<GetCloudSimCardPriceDetailsResult>> GetPriceInfo(GetCloudSimCardPriceDetailsRequest request)
    {
        return await CloudSimCardOrdersService!.GetPriceDetailsAsync(request);
    }

    protected async Task<ApiResponseBase<PaginatedResponse<PaymentMethod>>> GetPaymentMethods()
    {
        return await PaymentMethodsService.GetPaymentMethodsAsync();
    }

    protected async Task<ApiResponseBase<Guid>> AddBusinessUserAsync(ExtensionDto businessUser)
    {
        // On add, the caller's ExtensionDto.Id is sent as BusinessId. Update and delete send the
        // same field as the user id, so callers must fill Id differently for each.
        var c = new CreateBusinessUsersRequest
        {
            BusinessId = businessUser.Id,
            Email = businessUser.Email,
            FirstName = businessUser.FirstName,
            LastName = businessUser.LastName,
            Extension = (int)businessUser.Extension.GetValueOrDefault(),
            Mobile = businessUser.Mobile,
        };
        
        return await BusinessUserService!.AddBusinessUserAsync(c);
    }
    
    protected async Task<ApiResponseBase<object>> UpdateBusinessUserAsync(ExtensionDto businessUser)
    {
        // The update request carries no id. The user id is passed to the service as a separate
        // argument.
        var c = new UpdateBusinessUserRequest
        {
            Email = businessUser.Email,
            FirstName = businessUser.FirstName,
            LastName = businessUser.LastName,
            Extension = (int)businessUser.Extension.GetValueOrDefault(),
            Mobile = businessUser.Mobile,
        };
        
        return await BusinessUserService!.UpdateBusinessUserAsync(businessUser.Id, c);
    }
    
    protected async Task<ApiResponseBase<object>> DeleteBusinessUserAsync(ExtensionDto businessUser)
    {
        return await BusinessUserService!.DeleteBusinessUserAsync(businessUser.Id);
    }
    
    protected async Task<ApiResponseBase<SubscriptionListResultDto>> GetBusinessSubscriptionsAsync(Guid businessId)
    {
        return await BusinessSubscriptions.GetSubscriptions(businessId);
    }
    
    protected async Task<ApiResponseBase<object>> UpdateBusinessSubscriptionsAsync(UpdateBusinessUserSubscriptionRequest updateSubscription)
    {
        return await BusinessUserService!.UpdateBusinessUserSubscriptionAsync(updateSubscription);
    }

    protected async Task<ApiResponseBase<OrderIdentifierDto>> AddBusinessOrdersAsync(CreateSubscriptionOrderRequest updateSubscription)
    {
        return await BusinessOrdersService.AddBusinessOrdersAsync(updateSubscription);
    }
    
    protected async Task<ApiResponseBase<OrderIdentifierDto>> CloudSimCardOrdersAsync(List<CloudsimCardOrdersRequest> simCards)
    {
        return await CloudSimCardOrdersService!.CloudsimCardOrders(simCards);
    }
    
    /// <summary>
    /// The amount is passed unchanged; no range or sign check happens here.
    /// </summary>
    protected async Task<ApiResponseBase<OrderIdentifierDto>> CreateTopupOrderAsync(decimal amount)
    {
        return await AccountsService.CreateOrderAsync(amount);
    }

    protected async Task<ApiResponseBase<OrdersPriceSummaryResultDto>> GetPriceSummaryAsync(OrdersPriceSummaryRequest request)
    {
        return await OrdersService.PriceSummary(request);
    }

    protected async Task<ApiResponseBase<CreateInvoiceDto>> CreateInvoiceAsync(CreateInvoiceRequest request)
    {
        return await InvoiceService.CreateInvoice(request);
    }
    
    protected async Task<ApiResponseBase<GetSharedSimActivationInfoResult>> GetSharedSimActivationInfo()
    {
        return await CloudSimCardOrdersService.SharedOptionsAsync();
    }
    
    private async Task<ApiResponseBase<object>> UpdateBusinessAsync(Guid businessId, UpdateBusinessRequest updateBusinessRequest)
    {
        return await BusinessService!.UpdateBusinessAsync(businessId, updateBusinessRequest);
    }

#nullable disable
    }
}
#pragma warning restore 1591
