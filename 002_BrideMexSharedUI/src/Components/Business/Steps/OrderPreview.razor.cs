/*
 * Renders the order-preview and payment step for a set of orders. It asks a parent-supplied
 * delegate for a price summary, lets the user pick a payment method, and creates an invoice whose
 * checkout URL it then opens. Every server call goes through a Func or EventCallback parameter, so
 * the parent decides how data is fetched, and this component only orders the calls and shows their
 * results. On initialization the summary is requested with no currency. Each later payment-method
 * choice stores the method id and requests the summary again in that method's currency, and Pay
 * sends the same Orders with the stored id to CreateInvoice.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using MudBlazor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Dto.Invoices;
using BrideMex.Account.Application.Dto.Orders;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Payment;
using BrideMex.SharedUI.Components.Business.Steps.Common;
using BrideMex.SharedUI.Components.BuyCredit;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;
using UnknownErrorAlert = BrideMex.SharedUI.Components.Common.Alert.UnknownError;
 
namespace BrideMex.SharedUI.Components.Business.Steps;

/// <summary>
/// Keeps the step's loading, error and price state in private properties that the request methods
/// set and the hand-built render tree reads; each render draws the whole view again from that
/// state.
/// </summary>
public class OrderPreview : ComponentBase
{
    #region Parameters
    
    [Inject]
    private NavigationManager NavManager { get; set; }

    [Parameter]
    public EventCallback OnConfirm { get; set; }

    [Parameter]
    public EventCallback OnBackButtonClicked { get; set; }

    /// <summary>
    /// The same list is sent in every price-summary request and in the invoice request, so changes
    /// the parent makes to it show up in the next call.
    /// </summary>
    [Parameter]
    public List<OrderIdentifierDto> Orders { get; set; } = new ();

    [Parameter]
    public Dictionary<Guid, CloudSimCardPortType> SelectedMobileNumberIds { get; set; } = new();

    /// <summary>
    /// Called on initialization with a null currency and again after each payment-method choice
    /// with that method's currency.
    /// </summary>
    [Parameter]
    public Func<OrdersPriceSummaryRequest, Task<ApiResponseBase<OrdersPriceSummaryResultDto>>> GetPriceSummary { get; set; }

    [Parameter]
    public Func<Task<ApiResponseBase<PaginatedResponse<PaymentMethod>>>> GetPaymentMethods { get; set; }

    /// <summary>
    /// Receives the Values dictionary from the failed response, for the error codes that both
    /// request methods send here instead of showing the inline alert.
    /// </summary>
    [Parameter]
    public Func<IDictionary<string, string>, Task> ShowUnavailableNumberMessage { get; set; }

    /// <summary>
    /// Its success response must carry Data.CheckoutUrl, which Pay opens right away.
    /// </summary>
    [Parameter]
    public Func<CreateInvoiceRequest, Task<ApiResponseBase<CreateInvoiceDto>>> CreateInvoice { get; set; }

    /// <summary>
    /// Invoked only when the price summary fails with code 22998102. No alert is set in that case.
    /// </summary>
    [Parameter]
    public EventCallback ResetOrders { get; set; }

    [Inject]
    private ILogger<SelectSubdomain> Logger { get; set; }

    [Inject]
    private IBaseInfoServices BaseInfo { get; set; } = default!;
    #endregion Parameters

    #region private properties
    /// <summary>
    /// Drives the LoadingWrapper around the whole view. It stays false until the first price
    /// request finishes, and Pay sets it to false while an invoice is being created.
    /// </summary>
    private bool IsLoaded { get; set; }

    private Error Error { get; set; } = new Error();

    /// <summary>
    /// When true, BuildContent draws only the retry alert. Both request methods set it when an
    /// exception is caught.
    /// </summary>
    private bool UnknownError { get; set; }

    /// <summary>
    /// Shows the overlay over the price panel while false, so the old prices stay visible but
    /// covered during a new request.
    /// </summary>
    private bool IsPriceInfoLoaded { get; set; }

    /// <summary>
    /// Starts as an empty result, so the first render draws no item rows. It is replaced only by a
    /// successful summary, so a failed request leaves the previous prices in place.
    /// </summary>
    private OrdersPriceSummaryResultDto PriceInfo { get; set; } = new OrdersPriceSummaryResultDto();

    /// <summary>
    /// The currency of the last summary that came back with an exchange rate of exactly 1. It is
    /// used as the left side of the exchange-rate line and stays empty until such a response
    /// arrives.
    /// </summary>
    private string UserCurrency { get; set; } = string.Empty;
    #endregion private properties

    #region Life cycle
    /// <summary>
    /// Blazor renders once while this awaits, so the loading wrapper and the price overlay are both
    /// shown until the first summary returns. The retry callback also calls this method.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // No currency is passed, so the service picks the currency for the first summary.
        await GetPriceSummaryAsync();
        IsLoaded = true;
    }
    #endregion Life cycle

    #region private methods

    /// <summary>
    /// Zero means no method has been chosen. The Pay button is disabled and Pay returns early while
    /// it stays zero.
    /// </summary>
    private int _selectedPaymentMethodId;

    /// <summary>
    /// Wired to the payment list's OnChangePaymentMethod. The id is stored before the await, so Pay
    /// uses the new method even if the price request is still running.
    /// </summary>
    protected async Task PaymentMethodSelected(PaymentMethod paymentMethod)
    {
        _selectedPaymentMethodId = paymentMethod.PaymentMethodId;

        // The summary is fetched again in the chosen method's currency, so totals, discount and
        // exchange rate follow the selection.
        await GetPriceSummaryAsync(paymentMethod.Currency);
    }

    /// <summary>
    /// Gets the summary through the GetPriceSummary delegate and sorts the result into one of four
    /// outcomes: new prices, an unavailable-number message, a reset of the orders, or an inline
    /// alert. Exceptions do not escape; they switch the view to the retry alert.
    /// </summary>
    protected async Task GetPriceSummaryAsync(string currency = null)
    {
        // When this runs from an event callback, the overlay is shown by the render Blazor does
        // while the request is awaited.
        IsPriceInfoLoaded = false;
        // Cleared before the call so an alert from an earlier request does not stay on screen next
        // to new prices.
        Error = new Error();
        try
        {
            // The request reuses the parent's Orders list as it is, not a copy.
            var result = await GetPriceSummary.Invoke(new OrdersPriceSummaryRequest() { Currency = currency, Orders = Orders });
            if (result.Success)
            {
                PriceInfo = result.Data;

                // Only a unit rate records the response currency as the user's own. For example, a
                // first summary in currency A with rate 1 stores A. A later summary in currency B
                // with rate 19.5 keeps A and leads BuildPriceSummary to show "1 A = 19.50 B".
                if(result.Data.ExchangeRate is 1)
                    UserCurrency = result.Data.Currency;
            }
            else
            {
                // The listed codes are handed to the parent instead of the alert. Any other code
                // becomes the Error that the AlertMessage in BuildGrid shows.
                switch (result.Error.Code)
                {
                    case 11995102:
                    case 11995103:
                        await ShowUnavailableNumberMessage(result.Error.Values);
                        break;
                    // The orders are reset through the parent, and Error stays cleared, so no
                    // alert appears for this case.
                    case 22998102:
                        await ResetOrders.InvokeAsync();
                        break;
                    default:
                        Error = result.Error;
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            // Setting this replaces the whole content with the retry alert at the next render.
            UnknownError = true;
            Logger.LogError(ex, "Error in get order preview");
        }
        // Runs after success, failure and exceptions alike, so the overlay is always removed once
        // the request ends.
        IsPriceInfoLoaded = true;
    }

    /// <summary>
    /// Confirms with the parent, creates an invoice for Orders with the chosen payment method, and
    /// opens its checkout URL. On failure it restores IsLoaded so the form is usable again.
    /// </summary>
    protected async Task Pay()
    {
        // The loading wrapper is shown during the awaits below, because Blazor renders after the
        // first incomplete await of an event handler.
        IsLoaded = false;
        // Guards direct calls as well as the disabled button. No await runs before this return, so
        // the false value set above is never rendered.
        if (_selectedPaymentMethodId == 0)
        {
            IsLoaded = true;
            return;
        }
        try
        {
            // OnConfirm finishes before the invoice request is sent. An exception from it is
            // caught below, and no invoice is created.
            await OnConfirm.InvokeAsync();
            // Uses the id stored by PaymentMethodSelected, not the currency of the last price
            // summary.
            var request = new CreateInvoiceRequest() { Orders = Orders, PaymentMethodId = _selectedPaymentMethodId };

            var result = await CreateInvoice(request);

            // These invoice error codes differ from the price-summary codes but follow the same
            // split: the listed ones go to ShowUnavailableNumberMessage, and all others go to the
            // inline alert.
            if (!result.Success)
            {
                switch (result.Error.Code)
                {
                    case 11996101:
                    case 11996103:
                        await ShowUnavailableNumberMessage(result.Error.Values);
                        break;
                    default:
                        Error = result.Error;
                        break;
                }
                // Without this reset the loading wrapper would stay over the form after a failed
                // request.
                IsLoaded = true;
                return;
            }

            // IsLoaded is left false on success, so the loading state stays shown while the
            // browser moves to the checkout URL. A new history entry is added because replace is
            // false.
            NavManager.NavigateTo(result.Data.CheckoutUrl, replace: false, forceLoad: false);
        }
        catch (Exception ex)
        {
            // The loading state must end here as well, or the retry alert inside the wrapper could
            // not be seen.
            UnknownError = true;
            IsLoaded = true;
            Logger.LogError(ex, "Error in create business invoice");
        }
    }
    #endregion private methods

    #region Rendering

    /// <summary>
    /// Inline SVG markup that is passed as the Icon parameter of the business-onboarding rows in
    /// the price panel.
    /// </summary>
    private const string BusinessOnboardingIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M8.5 6.50001V4.80774C8.5 4.30262 8.675 3.87506 9.025 3.52506C9.375 3.17506 9.80257 3.00006 10.3077 3.00006H13.6923C14.1974 3.00006 14.625 3.17506 14.975 3.52506C15.325 3.87506 15.5 4.30262 15.5 4.80774V6.50001H19.6923C20.1974 6.50001 20.625 6.67501 20.975 7.02501C21.325 7.37501 21.5 7.80258 21.5 8.30771V18.6923C21.5 19.1974 21.325 19.625 20.975 19.975C20.625 20.325 20.1974 20.5 19.6923 20.5H4.3077C3.80257 20.5 3.375 20.325 3.025 19.975C2.675 19.625 2.5 19.1974 2.5 18.6923V8.30771C2.5 7.80258 2.675 7.37501 3.025 7.02501C3.375 6.67501 3.80257 6.50001 4.3077 6.50001H8.5ZM9.99998 6.50001H14V4.80774C14 4.7308 13.9679 4.66029 13.9038 4.59619C13.8397 4.53207 13.7692 4.50001 13.6923 4.50001H10.3077C10.2308 4.50001 10.1602 4.53207 10.0961 4.59619C10.032 4.66029 9.99998 4.7308 9.99998 4.80774V6.50001ZM20 14.75H14.5V15.5961C14.5 15.8538 14.4137 16.0689 14.2413 16.2413C14.0688 16.4137 13.8538 16.5 13.5961 16.5H10.4039C10.1462 16.5 9.93111 16.4137 9.75868 16.2413C9.58623 16.0689 9.5 15.8538 9.5 15.5961V14.75H3.99998V18.6923C3.99998 18.7692 4.03202 18.8397 4.09613 18.9038C4.16024 18.9679 4.23077 19 4.3077 19H19.6923C19.7692 19 19.8397 18.9679 19.9038 18.9038C19.9679 18.8397 20 18.7692 20 18.6923V14.75ZM11 15H13V13H11V15ZM3.99998 13.25H9.5V12.4039C9.5 12.1462 9.58623 11.9311 9.75868 11.7587C9.93111 11.5862 10.1462 11.5 10.4039 11.5H13.5961C13.8538 11.5 14.0688 11.5862 14.2413 11.7587C14.4137 11.9311 14.5 12.1462 14.5 12.4039V13.25H20V8.30771C20 8.23078 19.9679 8.16025 19.9038 8.09614C19.8397 8.03204 19.7692 7.99999 19.6923 7.99999H4.3077C4.23077 7.99999 4.16024 8.03204 4.09613 8.09614C4.03202 8.16025 3.99998 8.23078 3.99998 8.30771V13.25Z\"/> </svg>";

    /// <summary>
    /// Inline SVG markup used as the icon for cloud SIM card rows.
    /// </summary>
    private const string CloudSimCardIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M7.25 17.8462V18.0577C7.25 18.2702 7.3219 18.4483 7.4657 18.5921C7.60952 18.7358 7.78772 18.8077 8.0003 18.8077C8.2129 18.8077 8.39099 18.7358 8.53457 18.5921C8.67816 18.4483 8.74995 18.2702 8.74995 18.0577V17.8462C8.74995 17.6337 8.67805 17.4555 8.53425 17.3118C8.39043 17.168 8.21223 17.0962 7.99965 17.0962C7.78705 17.0962 7.60896 17.168 7.46537 17.3118C7.32179 17.4555 7.25 17.6337 7.25 17.8462ZM15.25 17.8462V18.0577C15.25 18.2702 15.3219 18.4483 15.4657 18.5921C15.6095 18.7358 15.7877 18.8077 16.0003 18.8077C16.2129 18.8077 16.391 18.7358 16.5346 18.5921C16.6782 18.4483 16.75 18.2702 16.75 18.0577V17.8462C16.75 17.6337 16.678 17.4555 16.5342 17.3118C16.3904 17.168 16.2122 17.0962 15.9997 17.0962C15.7871 17.0962 15.609 17.168 15.4654 17.3118C15.3218 17.4555 15.25 17.6337 15.25 17.8462ZM7.25 11.9423V14.1539C7.25 14.3664 7.3219 14.5445 7.4657 14.6882C7.60952 14.832 7.78772 14.9039 8.0003 14.9039C8.2129 14.9039 8.39099 14.832 8.53457 14.6882C8.67816 14.5445 8.74995 14.3664 8.74995 14.1539V11.9423C8.74995 11.7298 8.67805 11.5517 8.53425 11.408C8.39043 11.2642 8.21223 11.1923 7.99965 11.1923C7.78705 11.1923 7.60896 11.2642 7.46537 11.408C7.32179 11.5517 7.25 11.7298 7.25 11.9423ZM11.25 15.8462V18.0577C11.25 18.2702 11.3219 18.4483 11.4657 18.5921C11.6095 18.7358 11.7877 18.8077 12.0003 18.8077C12.2129 18.8077 12.391 18.7358 12.5346 18.5921C12.6782 18.4483 12.7499 18.2702 12.7499 18.0577V15.8462C12.7499 15.6337 12.6781 15.4555 12.5343 15.3118C12.3904 15.168 12.2122 15.0962 11.9997 15.0962C11.7871 15.0962 11.609 15.168 11.4654 15.3118C11.3218 15.4555 11.25 15.6337 11.25 15.8462ZM11.25 11.9423V12.1539C11.25 12.3664 11.3219 12.5445 11.4657 12.6882C11.6095 12.832 11.7877 12.9039 12.0003 12.9039C12.2129 12.9039 12.391 12.832 12.5346 12.6882C12.6782 12.5445 12.7499 12.3664 12.7499 12.1539V11.9423C12.7499 11.7298 12.6781 11.5517 12.5343 11.408C12.3904 11.2642 12.2122 11.1923 11.9997 11.1923C11.7871 11.1923 11.609 11.2642 11.4654 11.408C11.3218 11.5517 11.25 11.7298 11.25 11.9423ZM15.25 11.9423V14.1539C15.25 14.3664 15.3219 14.5445 15.4657 14.6882C15.6095 14.832 15.7877 14.9039 16.0003 14.9039C16.2129 14.9039 16.391 14.832 16.5346 14.6882C16.6782 14.5445 16.75 14.3664 16.75 14.1539V11.9423C16.75 11.7298 16.678 11.5517 16.5342 11.408C16.3904 11.2642 16.2122 11.1923 15.9997 11.1923C15.7871 11.1923 15.609 11.2642 15.4654 11.408C15.3218 11.5517 15.25 11.7298 15.25 11.9423ZM6.3077 21.5C5.80257 21.5 5.375 21.325 5.025 20.975C4.675 20.625 4.5 20.1974 4.5 19.6923V8.95963C4.5 8.71576 4.5468 8.48332 4.6404 8.26231C4.73398 8.04129 4.86282 7.84873 5.02692 7.68463L9.6846 3.02696C9.8487 2.86286 10.0413 2.73401 10.2623 2.64043C10.4833 2.54683 10.7157 2.50003 10.9596 2.50003H17.6922C18.1974 2.50003 18.625 2.67503 18.975 3.02503C19.325 3.37503 19.5 3.8026 19.5 4.30773V19.6923C19.5 20.1974 19.325 20.625 18.975 20.975C18.625 21.325 18.1974 21.5 17.6922 21.5H6.3077ZM6.3077 20H17.6922C17.7692 20 17.8397 19.968 17.9038 19.9039C17.9679 19.8397 18 19.7692 18 19.6923V4.30773C18 4.2308 17.9679 4.16027 17.9038 4.09616C17.8397 4.03206 17.7692 4.00001 17.6922 4.00001H10.85L5.99997 8.85001V19.6923C5.99997 19.7692 6.03202 19.8397 6.09612 19.9039C6.16024 19.968 6.23077 20 6.3077 20ZM6.3077 20H5.99997H18H6.3077Z\"/>\n    </svg>";

    /// <summary>
    /// Inline SVG markup used as the icon for credit rows, the only row type drawn without a
    /// quantity.
    /// </summary>
    private const string CreditIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path fill=\"currentColor\" d=\"M13.75 12.7115C13.0513 12.7115 12.4599 12.4695 11.976 11.9856C11.492 11.5016 11.25 10.9103 11.25 10.2115C11.25 9.51284 11.492 8.92151 11.976 8.43754C12.4599 7.95358 13.0513 7.71159 13.75 7.71159C14.4487 7.71159 15.04 7.95358 15.524 8.43754C16.008 8.92151 16.2499 9.51284 16.2499 10.2115C16.2499 10.9103 16.008 11.5016 15.524 11.9856C15.04 12.4695 14.4487 12.7115 13.75 12.7115ZM7.15385 15.8077C6.65675 15.8077 6.23119 15.6307 5.87717 15.2767C5.52317 14.9227 5.34617 14.4971 5.34617 14V6.42309C5.34617 5.92599 5.52317 5.50043 5.87717 5.14642C6.23119 4.79242 6.65675 4.61542 7.15385 4.61542H20.3461C20.8432 4.61542 21.2688 4.79242 21.6228 5.14642C21.9768 5.50043 22.1538 5.92599 22.1538 6.42309V14C22.1538 14.4971 21.9768 14.9227 21.6228 15.2767C21.2688 15.6307 20.8432 15.8077 20.3461 15.8077H7.15385ZM8.65382 14.3077H18.8461C18.8461 13.809 19.0231 13.383 19.3771 13.0298C19.7311 12.6766 20.1567 12.5 20.6538 12.5V7.92307C20.1551 7.92307 19.7291 7.74607 19.3759 7.39207C19.0227 7.03805 18.8461 6.61249 18.8461 6.11539H8.65382C8.65382 6.61411 8.47682 7.04007 8.12282 7.39327C7.76881 7.74647 7.34325 7.92307 6.84615 7.92307V12.5C7.34486 12.5 7.77082 12.677 8.12402 13.031C8.47722 13.385 8.65382 13.8106 8.65382 14.3077ZM3.6539 19.3076C3.15678 19.3076 2.73122 19.1306 2.37722 18.7766C2.02322 18.4226 1.84622 17.9971 1.84622 17.5V8.34617C1.84622 8.13367 1.91812 7.95555 2.06192 7.81182C2.20574 7.66807 2.38394 7.59619 2.59652 7.59619C2.80912 7.59619 2.98721 7.66807 3.1308 7.81182C3.27438 7.95555 3.34617 8.13367 3.34617 8.34617V17.5C3.34617 17.5769 3.37823 17.6474 3.44235 17.7115C3.50645 17.7756 3.57696 17.8077 3.6539 17.8077H18.423C18.6355 17.8077 18.8136 17.8796 18.9574 18.0234C19.1011 18.1672 19.173 18.3454 19.173 18.558C19.173 18.7706 19.1011 18.9487 18.9574 19.0922C18.8136 19.2358 18.6355 19.3076 18.423 19.3076H3.6539ZM7.15385 14.3077H6.84615V6.11539H7.15385C7.07051 6.11539 6.9984 6.14584 6.9375 6.20674C6.8766 6.26764 6.84615 6.33976 6.84615 6.42309V14C6.84615 14.0833 6.8766 14.1554 6.9375 14.2163C6.9984 14.2773 7.07051 14.3077 7.15385 14.3077Z\" />\n    </svg>";

    /// <summary>
    /// The whole view is wrapped in LoadingWrapper, which receives IsLoaded and draws BuildContent
    /// as its ContentWrapper fragment.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<LoadingWrapper>(0);
        builder.AddComponentParameter(1, "IsLoaded", IsLoaded);
        builder.AddComponentParameter(2, "Class", "cloud-sim-card__payment-loading");
        // Passed with AddAttribute as a RenderFragment, so BuildContent runs each time the wrapper
        // renders its content and always reads the current state.
        builder.AddAttribute(3, "ContentWrapper", (RenderFragment)BuildContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Either draws the unknown-error alert alone, or draws the title and the grid. The two
    /// branches use different sequence numbers, so diffing treats them as separate content when the
    /// state flips.
    /// </summary>
    private void BuildContent(RenderTreeBuilder builder)
    {
        // The early return hides the grid, payment list and prices until the retry succeeds.
        if (UnknownError)
        {
            builder.OpenComponent<UnknownErrorAlert>(0);
            // Retry clears the flag and requests the price summary again.
            builder.AddComponentParameter(1, "OnRetry", EventCallback.Factory.Create(this, async () => { UnknownError = false; await OnInitializedAsync(); }));
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<MudItem>(2);
        builder.AddComponentParameter(3, "xs", 12);
        builder.AddComponentParameter(4, "Class", "onboarding-order-preview");
        // The nested lambdas each get their own builder, so their sequence numbers start again at
        // zero without clashing with the outer ones.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(itemBuilder =>
        {
            itemBuilder.OpenComponent<MudItem>(0);
            itemBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenComponent<MudText>(0);
                titleBuilder.AddComponentParameter(1, "Class", "typo__500--20 color-neutral--600 mb-4 mt-5");
                titleBuilder.AddAttribute(2, "ChildContent", Text(BusinessOnboardingResource.OrderPreviewAndPaymentMethod));
                titleBuilder.CloseComponent();
            }));
            itemBuilder.CloseComponent();

            itemBuilder.OpenComponent<MudGrid>(2);
            itemBuilder.AddComponentParameter(3, "Spacing", 0);
            itemBuilder.AddAttribute(4, "ChildContent", (RenderFragment)BuildGrid);
            itemBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Lays out the inline alert above a row that holds the payment list and buttons on the left
    /// and the price panel on the right.
    /// </summary>
    private void BuildGrid(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "Class", "pa-0");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(alertBuilder =>
        {
            alertBuilder.OpenComponent<AlertMessage>(0);
            alertBuilder.AddComponentParameter(1, "Error", Error);
            // The alert is always in the tree. Only its Show flag changes, driven by whether Error
            // carries a non-zero code.
            alertBuilder.AddComponentParameter(2, "Show", Error.Code != 0);
            alertBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudItem>(4);
        builder.AddComponentParameter(5, "xs", 12);
        builder.AddComponentParameter(6, "Class", "mt-4 d-flex gap-6 pa-0");
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenElement(0, "div");
            contentBuilder.AddAttribute(1, "class", "d-flex flex-column cloud-sim-card__payment-methods-holder");

            // The list loads its methods through the parent's GetPaymentMethods delegate and
            // reports the user's choice back through PaymentMethodSelected.
            contentBuilder.OpenComponent<PaymentMethodList>(2);
            contentBuilder.AddComponentParameter(3, "GetPaymentMethods", GetPaymentMethods);
            // Created with this component as receiver, so this component renders again after the
            // new price summary finishes.
            contentBuilder.AddComponentParameter(4, "OnChangePaymentMethod", EventCallback.Factory.Create<PaymentMethod>(this, PaymentMethodSelected));
            contentBuilder.CloseComponent();

            contentBuilder.OpenElement(5, "div");
            contentBuilder.AddAttribute(6, "class", "d-flex justify-space-between mt-8");

            contentBuilder.OpenComponent<MudButton>(7);
            // Wraps the parent's back callback so it can serve as a MouseEventArgs click handler.
            // Nothing in this component's state changes on back.
            contentBuilder.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackButtonClicked));
            contentBuilder.AddComponentParameter(9, "Variant", Variant.Filled);
            contentBuilder.AddComponentParameter(10, "DropShadow", false);
            contentBuilder.AddComponentParameter(11, "Class", "cloud-sim-card__back-btn typo__700--18 color-neutral--700");
            contentBuilder.AddAttribute(12, "ChildContent", Text(CloudSimCardResource.Back));
            contentBuilder.CloseComponent();

            contentBuilder.OpenComponent<MudButton>(13);
            contentBuilder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Pay));
            contentBuilder.AddComponentParameter(15, "Variant", Variant.Filled);
            contentBuilder.AddComponentParameter(16, "DropShadow", false);
            contentBuilder.AddComponentParameter(17, "Color", Color.Primary);
            // Disabled until a payment method has been selected. Pay checks the same condition
            // again.
            contentBuilder.AddComponentParameter(18, "Disabled", _selectedPaymentMethodId == 0);
            contentBuilder.AddComponentParameter(19, "Class", "cloud-sim-card__payment-btn typo__700--18");
            contentBuilder.AddAttribute(20, "ChildContent", Text(CloudSimCardResource.Payment));
            contentBuilder.CloseComponent();

            contentBuilder.CloseElement();
            contentBuilder.CloseElement();

            // The price panel's content comes from BuildPriceSummary, which draws the loading
            // overlay first so it covers the item rows and totals.
            contentBuilder.OpenComponent<MudPaper>(21);
            contentBuilder.AddComponentParameter(22, "Elevation", 0);
            contentBuilder.AddComponentParameter(23, "Class", "d-flex rounded-12 pa-3 gap-3 flex-column relative onboarding-order-preview__prices");
            contentBuilder.AddAttribute(24, "ChildContent", (RenderFragment)BuildPriceSummary);
            contentBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Draws the loading overlay, one row per known order type, an optional exchange-rate line, an
    /// optional discount line, and the total. All amounts are formatted in PriceInfo.Currency.
    /// </summary>
    private void BuildPriceSummary(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudOverlay>(0);
        // Absolute keeps the overlay inside its container instead of covering the page. Visible
        // follows IsPriceInfoLoaded.
        builder.AddComponentParameter(1, "Visible", !IsPriceInfoLoaded);
        builder.AddComponentParameter(2, "DarkBackground", true);
        builder.AddComponentParameter(3, "Absolute", true);
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(overlayBuilder =>
        {
            overlayBuilder.OpenComponent<MudProgressCircular>(0);
            overlayBuilder.AddComponentParameter(1, "Color", Color.Primary);
            overlayBuilder.AddComponentParameter(2, "Indeterminate", true);
            overlayBuilder.AddComponentParameter(3, "Class", "cloud-sim-card__payment-description-progress");
            overlayBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        // Each order type has its own fixed sequence number. An item whose type matches none of
        // the three adds no row.
        foreach (var order in PriceInfo.Items)
        {
            if (order.OrderType == OrderType.BusinessOnboarding)
                builder.AddContent(5, PurchaseDetailRow(BusinessOnboardingIcon, BusinessOnboardingResource.BusinessOnboarding, order.Quantity.ToString(), BusinessOnboardingResource.Users, order.TotalPrice));

            if (order.OrderType == OrderType.CloudSimCard)
                builder.AddContent(6, PurchaseDetailRow(CloudSimCardIcon, BusinessOnboardingResource.CloudSimCard, order.Quantity.ToString(), BusinessOnboardingResource.Number, order.TotalPrice));

            // Credit rows pass a null quantity, so PurchaseDetailRow leaves the Quantity parameter
            // unset.
            if (order.OrderType == OrderType.Credit)
                builder.AddContent(7, PurchaseDetailRow(CreditIcon, BusinessOnboardingResource.Credit, null, BusinessOnboardingResource.Amount, order.TotalPrice));
        }

        // Shown only when a conversion applies. Until a summary with rate 1 has been seen,
        // UserCurrency is empty and the left side shows no currency code.
        if (PriceInfo.ExchangeRate != 1)
        {
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "cloud-sim-card__payment-description");

            builder.OpenComponent<MudText>(10);
            builder.AddComponentParameter(11, "Class", "typo__400--14 color-neutral--500");
            builder.AddAttribute(12, "ChildContent", Text(CloudSimCardResource.ExchangeRate));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(13);
            builder.AddComponentParameter(14, "Class", "typo__500--20 color-neutral--900 cloud-sim-card__payment-description-exchange");
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(rateBuilder =>
            {
                // Built from pieces so the line reads "1 A = 19.50 B". N2 formats the rate with
                // two decimals in the current culture.
                rateBuilder.AddContent(0, "1 ");
                rateBuilder.AddContent(1, UserCurrency);
                rateBuilder.AddContent(2, " = ");
                rateBuilder.AddContent(3, PriceInfo.ExchangeRate.ToString("N2"));
                rateBuilder.AddContent(4, " ");
                rateBuilder.AddContent(5, PriceInfo.Currency);
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        // The Subtotal check keeps the percentage division below from dividing by zero.
        if (PriceInfo.Discount > 0 && PriceInfo.Subtotal > 0)
        {
            builder.OpenElement(16, "div");

            builder.OpenComponent<MudText>(17);
            builder.AddComponentParameter(18, "Class", "typo__400--14 color-neutral--500");
            builder.AddAttribute(19, "ChildContent", Text(CloudSimCardResource.Discount));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(20);
            builder.AddComponentParameter(21, "Class", "typo__500--20 color-neutral--900 cloud-sim-card__payment-description-discount");
            builder.AddAttribute(22, "ChildContent", (RenderFragment)(discountBuilder =>
            {
                // The percentage is Discount / Subtotal * 100. For example, a discount of 15 on a
                // subtotal of 60 gives 0.25 * 100, shown as "25.00", followed by " % = " and the
                // formatted 15.
                discountBuilder.AddContent(0, (PriceInfo.Discount / PriceInfo.Subtotal * 100).ToString("0.00"));
                discountBuilder.AddContent(1, " % = ");
                discountBuilder.AddContent(2, FormatPrice(PriceInfo.Discount));
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        builder.OpenElement(23, "div");

        builder.OpenComponent<MudText>(24);
        builder.AddComponentParameter(25, "Class", "typo__400--14 color-neutral--500");
        builder.AddAttribute(26, "ChildContent", Text(CloudSimCardResource.TotalBasedOnPaymentMethod));
        builder.CloseComponent();

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "cloud-sim-card__payment-description-total");

        // With a discount, the total is written as "subtotal - discount = total". This only needs
        // Discount > 0, unlike the percentage line above, which also needs a positive Subtotal.
        if (PriceInfo.Discount > 0)
        {
            builder.AddContent(29, InlineText("typo__500--20 color-neutral--400", FormatPrice(PriceInfo.Subtotal)));
            builder.AddContent(30, InlineText("typo__500--20 color-neutral--400 ml-1", "- " + FormatPrice(PriceInfo.Discount)));
            builder.AddContent(31, InlineText("typo__500--20 color-neutral--400 mx-1", "="));
        }

        // The final amount is always shown, with or without a discount.
        builder.AddContent(32, InlineText("typo__500--20 color-neutral--900", FormatPrice(PriceInfo.TotalPrice)));

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Returns a fragment, so the captured arguments are read when the parent builder draws it. The
    /// amount is formatted then, using the current PriceInfo.Currency.
    /// </summary>
    private RenderFragment PurchaseDetailRow(string icon, string purchaseType, string quantity, string item, decimal totalPrice) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "cloud-sim-card__payment-description");
        builder.OpenComponent<PurchaseDetail>(2);
        builder.AddComponentParameter(3, "Icon", icon);
        builder.AddComponentParameter(4, "PurchaseType", purchaseType);
        // Skipping the parameter, instead of passing null, leaves PurchaseDetail's own Quantity
        // value in place for credit rows.
        if (quantity is not null)
            builder.AddComponentParameter(5, "Quantity", quantity);
        builder.AddComponentParameter(6, "Item", item);
        builder.AddComponentParameter(7, "Amount", FormatPrice(totalPrice));
        builder.AddComponentParameter(8, "Color", Color.Primary);
        builder.CloseComponent();
        builder.CloseElement();
    };

    /// <summary>
    /// Wraps one piece of text in an inline MudText, so the subtotal, discount, equals sign and
    /// total sit on one line with their own classes.
    /// </summary>
    private static RenderFragment InlineText(string cssClass, string text) => builder =>
    {
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "Inline", true);
        builder.AddComponentParameter(2, "Class", cssClass);
        builder.AddAttribute(3, "ChildContent", Text(text));
        builder.CloseComponent();
    };

    /// <summary>
    /// Turns a plain string into a RenderFragment, the type every ChildContent parameter here
    /// expects.
    /// </summary>
    private static RenderFragment Text(string text) => builder => builder.AddContent(0, text);

    /// <summary>
    /// Every amount on this step goes through here, so prices follow the summary's currency and the
    /// user's culture from BaseInfo.
    /// </summary>
    private string FormatPrice(decimal amount) =>
        CurrencyUtil.ToFormattedString(amount, PriceInfo.Currency, BaseInfo.UserCulture, true);

    #endregion Rendering
}
