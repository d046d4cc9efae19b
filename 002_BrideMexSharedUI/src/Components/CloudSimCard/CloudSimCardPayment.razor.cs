/*
 * Code-behind for a Blazor payment step that prices the selected cloud SIM card numbers, lets the
 * user pick a payment method and then creates an invoice and navigates to its checkout URL.
 * Pricing and invoicing go through delegate parameters supplied by the parent. The price is
 * fetched once on initialization and again in the currency of each chosen payment method. Two
 * flags drive the UI: _isLoaded covers initial load and payment, and _isPriceInfoLoaded covers
 * each price request.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.Account.Domain.Models.Payment;
using BrideMex.Account.Application.Services;
using MudBlazor;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.CloudSimCard;

public partial class CloudSimCardPayment : ComponentBase
{
    #region variables

    // UI
    private bool _isLoaded = false;

    // Data
    private bool _unknownError = false;
    /// <summary>
    /// Holds the last API error for display; each price request resets it, but Pay does not.
    /// </summary>
    private Error _error = new();
    private GetCloudSimCardPriceDetailsResult _priceInfo = new();
    /// <summary>
    /// Zero means no method has been picked yet, and Pay returns early while it stays zero.
    /// </summary>
    private int _selectedPaymentMethodId;
    /// <summary>
    /// Set only when the returned exchange rate is 1; otherwise the earlier value is kept.
    /// </summary>
    private string _userCurrency = string.Empty;
    private bool _isPriceInfoLoaded = false;

    #endregion

    #region parameters

    /// <summary>
    /// Sent as SimCardIdPortType in both the price request and the invoice request.
    /// </summary>
    [Parameter]
    public List<CloudsimCardOrdersRequest> SelectedMobileNumberIds { get; set; } = [];

    [Parameter]
    public required Func<Task<ApiResponseBase<PaginatedResponse<PaymentMethod>>>> GetPaymentMethods { get; set; }

    [Parameter]
    public required Func<GetCloudSimCardPriceDetailsRequest, Task<ApiResponseBase<GetCloudSimCardPriceDetailsResult>>> GetPriceInfo { get; set; }

    [Parameter]
    public required Func<CreateCloudSimCardInvoiceRequest, Task<ApiResponseBase<CreateCloudSimCardInvoiceResult>>> CreateInvoice { get; set; }

    [Parameter]
    public EventCallback<List<CloudsimCardOrdersRequest>> SelectedMobileNumberIdsChanged { get; set; }

    [Parameter]
    public EventCallback BackButtonMethod { get; set; }

    /// <summary>
    /// Receives the error's Values dictionary for the error codes routed to it below, instead of
    /// those errors being stored in _error.
    /// </summary>
    [Parameter]
    public required Func<IDictionary<string, string>, Task> ShowUnavailableNumberMessage { get; set; }

    #endregion

    #region injections

    [Inject]
    private IBaseInfoServices BaseInfo { get; set; } = default!;

    [Inject]
    private NavigationManager NavManager { get; set; } = default!;

    [Inject]
    private ILogger<CloudSimCardPayment> Logger { get; set; } = default!;

    #endregion

    #region events

    protected override async Task OnInitializedAsync()
    {
        // Called without a currency, so the first request carries a null Currency.
        await GetPriceInfoAsync();
        _isLoaded = true;
    }

    private async Task PaymentMethodSelected(PaymentMethod paymentMethod)
    {
        _selectedPaymentMethodId = paymentMethod.PaymentMethodId;
        await GetPriceInfoAsync(paymentMethod.Currency);
    }

    private async Task GetPriceInfoAsync(string? currency = null)
    {
        // Clearing the flag lets the UI show price loading again while a new currency's price is
        // fetched.
        _isPriceInfoLoaded = false;
        _error = new Error();
        try
        {
            var priceInfoResult = await GetPriceInfo(new GetCloudSimCardPriceDetailsRequest()
            {
                Currency = currency,
                SimCardIdPortType = SelectedMobileNumberIds
            });

            if (priceInfoResult.Success)
            {
                _priceInfo = priceInfoResult.Data!;
                // For example, rate 1 with Currency "USD" sets _userCurrency to "USD", while rate
                // 18.5 leaves it unchanged.
                if (priceInfoResult.Data!.ExchangeRate == 1)
                    _userCurrency = priceInfoResult.Data.Currency;
            }
            else
            {
                // These two codes go to the parent callback and leave _error empty; any other code
                // is kept for display.
                switch (priceInfoResult.Error.Code)
                {
                    case 11995102:
                    case 11995103:
                        await ShowUnavailableNumberMessage(priceInfoResult.Error.Values!);
                        break;
                    default:
                        _error = priceInfoResult.Error;
                        break;
                }
            }
        }
        catch (Exception err)
        {
            _unknownError = true;
            Logger.LogError(err, "Error in cloud sim card price info");
        }
        finally
        {
            // Runs on success, failure and exception alike, so the price section never stays in
            // its loading state.
            _isPriceInfoLoaded = true;
        }
    }

    private async Task Pay()
    {
        _isLoaded = false;

        // _isLoaded is restored before returning so the page does not stay in its loading state.
        if (_selectedPaymentMethodId == 0)
        {
            _isLoaded = true;
            return;
        }

        try
        {
            CreateCloudSimCardInvoiceRequest invoiceRequest = new()
            {
                SimCardIdPortType = SelectedMobileNumberIds,
                PaymentMethodId = _selectedPaymentMethodId
            };

            var paymentResult = await CreateInvoice(invoiceRequest);


            // Only the failure path restores _isLoaded; on success it stays false while navigation
            // to checkout happens.
            if (!paymentResult.Success)
            {
                switch (paymentResult.Error.Code)
                {
                    // Same routing as the price request, but with the invoice-specific codes.
                    case 11996101:
                    case 11996103:
                        await ShowUnavailableNumberMessage(paymentResult.Error.Values!);
                        break;
                    default:
                        _error = paymentResult.Error;
                        break;
                }

                _isLoaded = true;
                return;
            }

            NavManager.NavigateTo(paymentResult.Data!.CheckoutUrl, forceLoad: false, replace: false);
        }
        catch (Exception err)
        {
            // Exceptions set _unknownError rather than _error, so they are reported apart from API
            // errors.
            _unknownError = true;
            _isLoaded = true;
            Logger.LogError(err, "Error in create purchase sim card invoice and create checkout session");
        }
    }
    #endregion
}
