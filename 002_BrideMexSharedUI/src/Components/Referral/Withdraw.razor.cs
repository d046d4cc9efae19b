/*
 * Code-behind for a Blazor withdrawal form. The parent passes in the balance, the minimum amount,
 * the wallet address and two callbacks. The amount text is filtered each time it is set, and the
 * computed validation properties decide whether submitting proceeds. Submitting calls the parent's
 * WithdrawAsync delegate, sets IsSubmitting around the call with a re-render before and after,
 * then either stores the returned Error or shows a success toast.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Referral;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.SharedUI.Utilities;
using BrideMex.SharedUI.Components.Common.Alert;

namespace BrideMex.SharedUI.Components.Referral;

public partial class Withdraw
{
    #region Parameters

    [Parameter]
    public MoneyModel Balance { get; set; }

    [Parameter]
    public decimal MinimumWithdrawAmount { get; set; }

    [Parameter]
    public decimal TradingFee { get; set; }

    private string _amount;

    [Parameter]
    public string Amount
    {
        get => _amount;
        // Keeps only digits and dots, so "1,250.75 USD" becomes "1250.75". Minus signs are
        // stripped, so a negative amount cannot be entered, while an input like "1.2.3" passes the
        // filter and then fails parsing.
        set => _amount = value == null ? string.Empty : new string(value.Where(c => char.IsDigit(c) || c == '.').ToArray());
    }

    [Parameter]
    public string UserProfileCurrency { get; set; } = string.Empty;

    [Parameter]
    public string UserCurrencySymbol { get; set; } = string.Empty;

    [Parameter]
    public string UserCulture { get; set; } = string.Empty;

    [Parameter]
    public string WalletAddress { get; set; } = string.Empty;

    [Parameter]
    public Func<bool> BackToRewards { get; set; } = default!;

    [Parameter]
    public Func<decimal, string, Task<ApiResponseBase<WithdrawResponse>>> WithdrawAsync { get; set; } = default!;

    public bool IsSubmitting { get; set; }
    
    #endregion

    #region Injects

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    private ToastUtil ToastUtil { get; set; } = default!;

    #endregion

    private Error Error { get; set; } = new Error();

    /// <summary>
    /// Adds a non-empty wallet address to the amount rules. With balance 50 and minimum 10, "60"
    /// and "5" fail and "20" passes. Balance must be non-null here.
    /// </summary>
    protected bool SubmitValidation => !string.IsNullOrEmpty(WalletAddress) && !string.IsNullOrEmpty(Amount) && decimal.TryParse(Amount, out decimal amount) && amount > 0 && amount >= MinimumWithdrawAmount && amount <= Balance.Value;

    protected bool AmountValidation => !string.IsNullOrEmpty(Amount) && decimal.TryParse(Amount, out decimal amount) && amount > 0 && amount >= MinimumWithdrawAmount && amount <= Balance.Value;

    protected void OnBackButtonClicked()
    {
        BackToRewards();
    }

    protected void OnBalanceLinkClicked()
    {
        // Invariant culture writes '.' as the decimal separator, which the Amount setter keeps.
        Amount = Balance.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
    
    /// <summary>
    /// Reports only unparsable or below-minimum input, so an amount above the balance gets an empty
    /// message even though AmountValidation is false.
    /// </summary>
    protected string GetAmountValidationMessage()
    {
        if (string.IsNullOrEmpty(Amount))
        {
            return string.Empty;
        }

        if (!decimal.TryParse(Amount, out decimal amount))
        {
            return ReferralResource.InvalidAmount;
        }

        if (amount < MinimumWithdrawAmount)
        {
            return string.Format(ReferralResource.YouCannotWithdrawLessThan, MinimumWithdrawAmount.ToFormattedString(UserProfileCurrency, UserCulture, true));
        }

        return string.Empty;
    }

    protected async Task OnSubmitButtonClicked()
    {
        if (SubmitValidation)
        {
            decimal amount = decimal.Parse(Amount ?? "0");
            IsSubmitting = true;
            // Re-renders before the await so the submitting state shows while the request is
            // pending.
            StateHasChanged();
            ApiResponseBase<WithdrawResponse> res = await WithdrawAsync(amount, WalletAddress);

            if (!res.Success)
            {
                // Error is replaced only on failure, so a later success leaves the earlier error
                // in place.
                Error = res.Error;
            }
            else
            {
                ToastUtil.ShowSingleLineSuccess(ReferralResource.WithdrawSuccessMessage);
            }

            IsSubmitting = false;
            StateHasChanged();
        }
    }
}
