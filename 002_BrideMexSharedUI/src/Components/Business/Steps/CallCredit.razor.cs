/*
 * Runs a Blazor step where the user picks a preset USD amount or types one, and the amount is
 * checked against a 5 to 1000 range. Validation also switches the checkout button on or off.
 * OnParametersSet loads the USD culture, which sets how many decimals the input mask allows.
 * Confirming raises OnConfirm with the chosen amount.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using MudBlazor;
using System.Globalization;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.SharedUI.Components.Common.Alert;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Business.Steps;

public partial class CallCredit : ComponentBase
{
    #region PARAMETERS

    [Parameter] public EventCallback<decimal> OnConfirm { get; set; }

    [Parameter] public EventCallback OnSkip { get; set; }

    [Parameter] public EventCallback OnBackButtonClicked { get; set; }

    [Parameter] public Func<CreatePaymentRequest, Task<ApiResponseBase<CreatePaymentResponse>>>? CreatePayment { get; set; }

    #endregion PARAMETERS

    #region PRIVATE MEMBERS

    [Inject] private IBaseInfoServices BaseInfo { get; set; } = null!;
    [Inject] private IConfiguration Configuration { get; set; } = null!;

    [Inject] private ILogger<CallCredit> Logger { get; set; } = null!;

    private decimal? _paymentAmount;
    private Error Error { get; set; } = new Error();
    private List<long> Amounts { get; set; } = [];
    private string PlaceHolder { get; set; } = string.Empty;
    private CultureInfo? _currencyCulture;
    private bool UnknownError { get; set; }
    private bool IsLoaded { get; set; } = true;
    private int Step { get; set; }
    private bool IsCheckoutBtnDisable { get; set; } = true;

    #endregion PRIVATE MEMBERS

    #region PAYMENT AMOUNT FIELD

    private MudTextField<decimal?>? PaymentAmountField { get; set; }

    protected string PaymentAmountHelperText
    {
        get
        {
            // A null or zero amount fails the lifted comparison, so the helper text stays empty.
            return _paymentAmount > 0
                ? CurrencyUtil.ToFormattedString(_paymentAmount, "USD", BaseInfo.UserCulture, true)!
                : string.Empty;
        }
    }

    /// <summary>
    /// Returns null when the value is valid or empty, and an error message otherwise. The checkout
    /// button stays disabled unless the value is in range: 4.99 gives the message, 5 enables it.
    /// </summary>
    protected string? PaymentAmountValidation(decimal? amount)
    {
        const int MinAmount = 5;
        const int MaxAmount = 1000;

        IsCheckoutBtnDisable = true;
        Error = new Error();
        // Queues a re-render so the disabled button shows even when the method returns early.
        StateHasChanged();
        if (!amount.HasValue)
        {
            return null;
        }

        if (amount < MinAmount || amount > MaxAmount)
        {
            return string.Format(PaymentMethodResource.ValueRangeMessage, PlaceHolder);
        }

        IsCheckoutBtnDisable = false;
        StateHasChanged();
        return null;
    }

    protected RegexMask PaymentAmountMask
    {
        // If the culture reports 2 currency digits, the pattern is ^\d+(?:\.\d{0,2})?$, so "12.5"
        // passes and "12.505" does not.
        get => _currencyCulture != null && _currencyCulture.NumberFormat.CurrencyDecimalDigits > 0
            ? new RegexMask(@$"^\d+(?:\.\d{{0,{_currencyCulture.NumberFormat.CurrencyDecimalDigits}}})?$")
            : new RegexMask(@"^\d+$");
    }

    #endregion PAYMENT AMOUNT FIELD

    protected override void OnInitialized()
    {
        Amounts = [10, 20, 30, 50, 100, 200, 300, 500, 700, 1000];
    }

    protected override void OnParametersSet()
    {
        Error = new Error();
        PlaceHolder = "5.00 ~ 1000.00";
        // Until this runs, the mask allows only whole numbers.
        _currencyCulture = CultureUtil.GetByCurrencyCode("USD");
    }

    protected void ChangeSelectedAmount(long amount)
    {
        _paymentAmount = amount;
        Error = new Error();
        // Runs the same range check as typed input, so a preset also sets the button state.
        PaymentAmountValidation(amount);
        // Clears any message left on the field from earlier input; the field reference must
        // already be bound by rendering.
        PaymentAmountField!.ResetValidation();
    }

    protected void ConfirmAmount()
    {
        if (_paymentAmount.HasValue)
        {
            // Not awaited, so this method returns before the handler completes.
            OnConfirm.InvokeAsync(_paymentAmount.Value);
        }
    }

    protected void NextToAmount()
    {
        Step += 1;
    }
}
