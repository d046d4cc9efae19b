/*
 * Drives a checkout step for buying virtual numbers: it prices the requested numbers, lets the
 * user pick a payment method, then creates an invoice and sends the browser to its checkout page.
 * Pricing runs once on initialization and again each time a payment method is chosen, so the shown
 * totals follow that method's currency. Both the price and invoice requests carry the same
 * PriceInfoRequest list. The two delegates that reach the server are supplied by the parent. Two
 * specific error codes from each call are handed back to the parent, and any other error code is
 * kept for display.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using MudBlazor;
using System.Text.Json;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Payment;
using BrideMex.SharedUI.Components.BuyCredit;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.VirtualNumber;

public partial class VirtualNumberPayment : ComponentBase
{
    #region Parameters

    /// <summary>
    /// Sent unchanged as DidList in both the price request and the invoice request.
    /// </summary>
    [Parameter]
    public List<DidNumberPriceInfoRequestItemDto> PriceInfoRequest { get; set; } = [];

    [Parameter] public Func<Task<ApiResponseBase<PaginatedResponse<PaymentMethod>>>> GetPaymentMethods { get; set; } = null!;

    [Parameter] public Func<DidNumberPriceDetailsRequestDto, Task<ApiResponseBase<DidNumberPriceDetailsResultDto>>> GetPriceInfo { get; set; } = null!;

    [Parameter] public Func<CreateDidNumberInvoiceRequestDto, Task<ApiResponseBase<CreateDidNumberInvoiceResultDto>>> CreateInvoice { get; set; } = null!;

    [Parameter]
    public EventCallback<List<Guid>> SelectedMobileNumberIdsChanged { get; set; }

    [Parameter]
    public EventCallback BackButtonMethod { get; set; }

    /// <summary>
    /// Invoked with the server error's Values when pricing or invoicing fails with one of the error
    /// codes checked below, instead of storing that error in _error.
    /// </summary>
    [Parameter]
    public EventCallback<IDictionary<string,string>> ShowUnavailableNumberMessage { get; set; }

    #endregion

    #region Dependency Injection

    [Inject]
    private IBaseInfoServices BaseInfo { get; set; } = null!;

    [Inject]
    private NavigationManager NavManager { get; set; } = null!;

    [Inject]
    private ILogger<VirtualNumberPayment> Logger { get; set; } = null!;

    #endregion

    #region Fields

    protected override async Task OnInitializedAsync()
    {
        // get price info default currency
        await GetPriceInfoAsync();

        // GetPriceInfoAsync catches its own exceptions, so the component is marked loaded whether
        // or not pricing succeeded.
        _isLoaded = true;
    }

    private bool _isLoaded;

    private bool _unknownError;

    private Error _error = new();

    private DidNumberPriceDetailsResultDto _priceInfo = new();

    /// <summary>
    /// Filled only from a price result whose ExchangeRate is 1, and used as the fallback currency
    /// when GetPriceInfoAsync gets no currency.
    /// </summary>
    private string _userCurrency = string.Empty;

    protected string GetDiscountPrice()
    {
        // Discount is an amount off Subtotal. With Subtotal 50 and Discount 5 this gives "10".
        return (_priceInfo.Discount / _priceInfo.Subtotal * 100).ToString("0.##");
    }

    /// <summary>
    /// Zero means no method has been chosen yet; Pay does nothing until a selection sets a non-zero
    /// id.
    /// </summary>
    private int _selectedPaymentMethodId;

    private bool _isPriceInfoLoaded;

    #endregion

    #region Events

    protected async Task PaymentMethodSelected(PaymentMethod paymentMethod)
    {
        _selectedPaymentMethodId = paymentMethod.PaymentMethodId;

        // recalculate price by selected payment method currency
        await GetPriceInfoAsync(paymentMethod.Currency);

    }

    protected async Task Pay()
    {
        // Loading is switched off before the guard, so every early return below must set _isLoaded
        // back to true.
        _isLoaded = false;

        if (_selectedPaymentMethodId == 0)
        {
            _isLoaded = true;
            return;
        }

        try
        {

            var request = new CreateDidNumberInvoiceRequestDto()
            {
                DidList = PriceInfoRequest,
                PaymentMethod = _selectedPaymentMethodId
            };

            var response = await CreateInvoice(request);

            if (!response.Success)
            {
                int errorCode = response.Error.Code;

                if (errorCode is 11996101
                    or 11996103)
                {
                    await ShowUnavailableNumberMessage.InvokeAsync(response.Error.Values);
                }
                else
                {
                    _error = response.Error;
                }
                // On success _isLoaded stays false, since navigation to the checkout page follows.
                _isLoaded = true;

                return;
            }

            // The checkout URL comes from the invoice response and is navigated to directly.
            NavManager.NavigateTo(response.Data.CheckoutUrl);
        }
        catch (Exception e)
        {
            _unknownError = true;
            _isLoaded = true;
            Logger.LogError(e, "Error in create purchase virtual number invoice and create checkout session");
        }


    }

    #endregion

    #region Actions

    private async Task GetPriceInfoAsync(string? currency = null)
    {
        _isPriceInfoLoaded = false;

        // Clears any earlier server error so that a successful re-price shows no stale message.
        _error = new Error();

        try
        {
            var priceInfoRequestDto = new DidNumberPriceDetailsRequestDto()
            {
                Currency = currency ?? _userCurrency,
                DidList = PriceInfoRequest
            };

            var result = await GetPriceInfo(priceInfoRequestDto);

            if (result.Success)
            {
                _priceInfo = result.Data;

                // An exchange rate of 1 means the prices came back in the base currency, which is
                // then remembered for later requests that give no currency.
                if (result.Data.ExchangeRate == 1)
                    _userCurrency = result.Data.Currency;
            }
            else
            {
                int errorCode = result.Error.Code;

                if (errorCode is 11995102
                    or 11995103)
                {
                    await ShowUnavailableNumberMessage.InvokeAsync(result.Error.Values);
                }
                else
                {
                    _error = result.Error;
                }
            }

        }
        catch (Exception e)
        {
            _unknownError = true;
            Logger.LogError(e, "Error in cloud sim card price info");
        }

        // Set even after a failed or thrown request, so the view leaves its pricing state either
        // way.
        _isPriceInfoLoaded = true;
    }

    #endregion
}
