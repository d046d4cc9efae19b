#pragma warning disable 1591

namespace BrideMex.SharedUI.Pages.Calls
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Authorization;
    using MudBlazor;
    using BrideMex.SharedUI.Components;
    using BrideMex.SharedUI.Components.VirtualNumber;
    using BrideMex.Web.Infrastructure.Resources;
    using BrideMex.Account.Application.Services;
    using BrideMex.Account.Application.Dto.VirtualNumber;
    using BrideMex.Account.Domain.Models.ApiResponseModels;

    [global::Microsoft.AspNetCore.Components.RouteAttribute("virtual-number")]
    [global::Microsoft.AspNetCore.Authorization.AuthorizeAttribute]
    public partial class VirtualNumbers : ComponentBase
    {
        #pragma warning disable 1998
        /// <summary>
        /// The page is the dashboard wrapper with breadcrumbs around VirtualNumberPurchase.
        /// Sequence numbers must stay fixed across renders for Blazor's diff.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            builder.OpenComponent<global::BrideMex.SharedUI.Components.DashboardWrapper>(0);
            // The same list instance is passed on every render, so changes to it show on the next
            // render.
            builder.AddComponentParameter(1, "BreadcrumbsItems", 
                           BreadcrumbItems
            );
            builder.AddAttribute(2, "Body", (Microsoft.AspNetCore.Components.RenderFragment)((builder2) => {
                builder2.OpenElement(3, "div");
                builder2.AddAttribute(4, "class", "d-flex");
                builder2.OpenElement(5, "div");
                builder2.AddAttribute(6, "class", "app__content--inner virtual-number scalable");
                // The string names must match VirtualNumberPurchase parameters, or Blazor throws
                // when rendering. The casts fix the exact delegate types those parameters expect.
                builder2.OpenComponent<global::BrideMex.SharedUI.Components.VirtualNumber.VirtualNumberPurchase>(7);
                builder2.AddComponentParameter(8, "GetPriceInfo", (global::System.Func<global::BrideMex.Account.Application.Dto.VirtualNumber.DidNumberPriceDetailsRequestDto, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Application.Dto.VirtualNumber.DidNumberPriceDetailsResultDto>>>)(
                                            GetPriceInfo
                    ));
                builder2.AddComponentParameter(9, "GetPaymentMethods", (global::System.Func<global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Domain.Models.ApiResponseModels.PaginatedResponse<global::BrideMex.Account.Domain.Models.Payment.PaymentMethod>>>>)(
                                               GetPaymentMethods
                    ));
                builder2.AddComponentParameter(10, "GetVirtualNumbers", (global::System.Func<global::BrideMex.Account.Application.Dto.VirtualNumber.DidNumbersRequestDto, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Domain.Models.ApiResponseModels.MetaResponse<global::BrideMex.Account.Application.Dto.VirtualNumber.DidNumbersResultDto>>>>)(
                                              GetVirtualNumbers
                    ));
                builder2.AddComponentParameter(11, "CreateInvoice", (global::System.Func<global::BrideMex.Account.Application.Dto.VirtualNumber.CreateDidNumberInvoiceRequestDto, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Application.Dto.VirtualNumber.CreateDidNumberInvoiceResultDto>>>)(
                                  CreateInvoice
                    ));
                builder2.AddComponentParameter(12, "GetCountries", (global::System.Func<global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::System.Collections.Generic.List<global::System.String>>>>)(
                                 GetCountries
                    ));
                builder2.AddComponentParameter(13, "GetAreas", (global::System.Func<global::System.String, global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::System.Collections.Generic.List<global::System.String>>>>)(
                            GetAreas
                    ));
                builder2.AddComponentParameter(14, "GetOptions", (global::System.Func<global::System.Threading.Tasks.Task<global::BrideMex.Account.Domain.Models.ApiResponseModels.ApiResponseBase<global::BrideMex.Account.Application.Dto.VirtualNumber.GetDidInformationResultDto>>>)(
                              GetOptions
                    ));
                builder2.CloseComponent();
                builder2.CloseElement();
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
    protected const string ROUTE = "virtual-number";
    /// <summary>
    /// The list is built once per page instance. Only the first item links, to "dashboard". The
    /// other two have no href and are disabled, which is the third MudBlazor BreadcrumbItem
    /// argument.
    /// </summary>
    protected readonly List<BreadcrumbItem> BreadcrumbItems = new List<BreadcrumbItem>()
    {
        new BreadcrumbItem(VirtualNumberResource.Dashboard, "dashboard"),
        new BreadcrumbItem(VirtualNumberResource.VirtualNumber, string.Empty, true),
        new BreadcrumbItem(VirtualNumberResource.Purchase, string.Empty, true)
    };

    /// <summary>
    /// Blazor sets these before any of the methods below can be called.
    /// </summary>
    [Inject]
    private IDidNumberOrdersService? DidNumberOrdersService { get; set; }
    [Inject]
    private IPaymentMethodsService? PaymentMethodsService { get; set; }

    /// <summary>
    /// The service task is returned without await, so the component awaits the service's own task
    /// and sees its exceptions directly.
    /// </summary>
    private Task<ApiResponseBase<MetaResponse<DidNumbersResultDto>>> GetVirtualNumbers(DidNumbersRequestDto request)
    {
        return DidNumberOrdersService.GetDidNumbersAsync(request);
    }

    private Task<ApiResponseBase<DidNumberPriceDetailsResultDto>> GetPriceInfo(DidNumberPriceDetailsRequestDto request)
    {
        return DidNumberOrdersService.GetDidNumberPriceDetailsAsync(request);
    }

    private async Task<ApiResponseBase<PaginatedResponse<BrideMex.Account.Domain.Models.Payment.PaymentMethod>>> GetPaymentMethods()
    {
        return await PaymentMethodsService.GetPaymentMethodsAsync();
    }

    private Task<ApiResponseBase<CreateDidNumberInvoiceResultDto>> CreateInvoice(CreateDidNumberInvoiceRequestDto request)
    {
        return DidNumberOrdersService.CreateInvoiceAsync(request);
    }

    private Task<ApiResponseBase<List<string>>> GetCountries()
    {
        return DidNumberOrdersService.GetCountriesAsync();
    }
    
    /// <summary>
    /// The country code is passed unchanged; nothing here checks it.
    /// </summary>
    private Task<ApiResponseBase<List<string>>> GetAreas(string countryIso2Code)
    {
        return DidNumberOrdersService.GetAreasAsync(countryIso2Code);
    }
    
    private Task<ApiResponseBase<GetDidInformationResultDto>> GetOptions()
    {
        return DidNumberOrdersService.GetOptionsAsync();
    }

#nullable disable
    }
}
#pragma warning restore 1591
