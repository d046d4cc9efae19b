/*
 * Lets a user either pick a country from an autocomplete or type a phone number into that same
 * field, and choose a currency, reporting each change to the parent as a CallRateInputModel
 * through OnCallRateInputChange. Every key press runs FormatText, which adds a leading plus to
 * all-digit text, validates it and stores the number's raw form. Enter, or leaving the field, then
 * sends that number with Country cleared. Picking a country instead sets Country and the read-only
 * flag until the field is cleared. The same InputModel instance goes out with each event until
 * ClearInput replaces it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.CallRate;
using BrideMex.Account.Domain.Models.Currency;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.CallRate;

public partial class CallRateInput
{
    /// <summary>
    /// Set when a country is picked or a valid number is sent; cleared by the clear paths.
    /// </summary>
    private bool _countryReadonly;

    /// <summary>
    /// Result of the last validation in FormatText; RequestByPhoneNumber sends nothing while it is
    /// false.
    /// </summary>
    private bool _valid;

    /// <summary>
    /// Marks that Enter already sent the number, so the blur that follows does not send it again;
    /// FormatText resets it on the next key.
    /// </summary>
    private bool _isEnterKey;

    [Parameter]
    public string? DefaultCurrency { get; set; }

    [Inject]
    private IBaseInfoServices BaseInfo { get; set; }

    [Parameter]
    public List<CountryModel> CountryList { get; set; } = new();

    [Parameter]
    public int MinimumQueryLengthToSearchCountry { get; set; }

    [Parameter]
    public EventCallback<CallRateInputModel> OnCallRateInputChange { get; set; }

    private CallRateInputModel InputModel { get; set; } = new();

    private MudAutocomplete<CountryModel>? CountryComponent { get; set; }

    private MudAutocomplete<CurrencyModel>? CurrencyComponent { get; set; }

    private List<CurrencyModel> CurrencyList => BaseInfo.AvailableCurrencies;

    /// <summary>
    /// Raw form of the last valid number; emptied whenever validation fails.
    /// </summary>
    private string _phoneNumber = string.Empty;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Component references are assigned during rendering, so CurrencyComponent can be used
        // here.
        if (firstRender)
        {
            // Takes the first currency in list order whose code matches either DefaultCurrency or
            // the base currency, so neither code wins over the other; null if nothing matches.
            InputModel.Currency = CurrencyList.FirstOrDefault(a => a.Code == DefaultCurrency || a.Code == BaseInfo.BaseCurrency);
            if (InputModel.Currency != null && CurrencyComponent != null)
            {
                await CurrencyComponent.SelectOptionAsync(InputModel.Currency);
                await CurrencyComponent.BlurAsync();
                // MudBlazor 7 focuses the field on selecting, which opens its list.
                await CurrencyComponent.CloseMenuAsync();
            }
        }
    }

    private Task<IEnumerable<CurrencyModel>> SearchCurrency(string query, CancellationToken cancellationToken)
    {
        // An empty query returns the whole list, so the dropdown shows every currency.
        if (string.IsNullOrWhiteSpace(query))
        {
            return Task.FromResult((IEnumerable<CurrencyModel>)CurrencyList);
        }
        // Case-insensitive substring match on name or code, e.g. "eu" matches the code "EUR".
        return Task.FromResult(CurrencyList.Where(a => a.Name.Contains(query, StringComparison.InvariantCultureIgnoreCase)
                                                       || a.Code.Contains(query, StringComparison.InvariantCultureIgnoreCase)));
    }

    private Task<IEnumerable<CountryModel>> SearchCountry(string query, CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(query))
        {
            return Task.FromResult((IEnumerable<CountryModel>)CountryList);
        }
        return Task.FromResult(CountryList.Where(a => a.Name.Contains(query, StringComparison.InvariantCultureIgnoreCase)
                                                     || a.Code.Contains(query, StringComparison.InvariantCultureIgnoreCase)));
    }

    private async Task ClearCountryCallback()
    {
        _countryReadonly = false;
        // Notifies only when something was set, so clearing an empty field raises no event.
        if (InputModel.Country != null || !string.IsNullOrWhiteSpace(InputModel.PhoneNumber))
        {
            InputModel.Country = null;
            InputModel.PhoneNumber = null;
            await OnCallRateInputChange.InvokeAsync(InputModel);
        }
    }

    private async Task SelectCountryCallback(CountryModel country)
    {
        InputModel.Country = country;
        _countryReadonly = true;
        await OnCallRateInputChange.InvokeAsync(InputModel);
    }

    private async Task CheckEnterKeyCallback(KeyboardEventArgs key)
    {
        // Runs before the key is handled, so _valid matches the current text when Enter sends.
        FormatText();
        switch (key.Code)
        {
            case "Escape":
                await ClearCountryCallback();
                // ClearCountryCallback resets the model; this empties the visible text.
                await CountryComponent!.ClearAsync();
                break;
            case "Enter":
            case "NumpadEnter":
                _isEnterKey = true;
                await RequestByPhoneNumber();
                break;
        }
    }

    private void FormatText()
    {
        if (CountryComponent is null)
        {
            return;
        }
        if (string.IsNullOrWhiteSpace(CountryComponent?.Text))
        {
            return;
        }
        var text = CountryComponent?.Text;
        if (text!.StartsWith("+"))
        {
            text = text[1..];
        }

        // "+0052" becomes "52" after the plus is stripped, parses to 52 and is shown as "+52";
        // text containing letters or dashes fails to parse and stays as typed.
        if (ulong.TryParse(text, out var value))
        {
            CountryComponent.Text = $"+{value}";
        }
        // Validates whatever the field now holds, reformatted or not.
        _valid = IsValidPhoneNumber(CountryComponent.Text);
        _isEnterKey = false;
        StateHasChanged();
    }

    private async Task SelectCurrencyCallback(CurrencyModel currency)
    {
        InputModel.Currency = currency;
        await OnCallRateInputChange.InvokeAsync(InputModel);
    }

    private bool IsValidPhoneNumber(string number)
    {
        _phoneNumber = string.Empty;
        if (!PhoneUtil.IsValid(number, false))
        {
            return false;
        }
        _phoneNumber = PhoneUtil.RawStyle(number);
        // On success the field text is replaced by the formatted number.
        SetCountryComponent(PhoneUtil.ToPhoneNumberFormat(number));
        return true;
    }

    private string FindBestMatchFlagUrl
    {
        get
        {
            // A chosen country's flag wins; otherwise the flag is guessed from the typed text.
            if (InputModel.Country != null)
            {
                return InputModel.Country.Flag;
            }
            if (CountryComponent is null || string.IsNullOrWhiteSpace(CountryComponent.Text))
            {
                return string.Empty;
            }
            var number = CountryComponent.Text;
            // Tries the first 4, then 3, then 2 characters, longest first; the first country in
            // list order whose RegionCode joined with any of its CountryCodes starts with that
            // prefix supplies the flag. Text shorter than two characters never matches.
            for (var i = 4; i > 1; i--)
            {
                if (number.Length >= i)
                {
                    var prefix = number[..i];
                    var list = CountryList.FirstOrDefault(w => w.CountryCodes.Any(a => (w.RegionCode + a).StartsWith(prefix)));
                    if (list is not null)
                    {
                        return list.Flag;
                    }
                }
            }
            return string.Empty;
        }
    }

    private bool AdornmentVisibility
    {
        get
        {
            // The adornment shows only when there is text but no flag matched it.
            if (!string.IsNullOrEmpty(FindBestMatchFlagUrl))
            {
                return false;
            }
            if (CountryComponent is null)
            {
                return false;
            }
            return !string.IsNullOrWhiteSpace(CountryComponent.Text);
        }
    }

    private async Task PhoneInputBlurred()
    {
        // Skips the send when Enter already made it.
        if (!_isEnterKey)
        {
            await RequestByPhoneNumber();
        }
    }

    private async Task RequestByPhoneNumber()
    {
        if (!string.IsNullOrWhiteSpace(CountryComponent!.Text) && _valid)
        {
            _countryReadonly = true;
            InputModel.PhoneNumber = _phoneNumber;
            // The phone path and the country path exclude each other, so Country is cleared when a
            // number is sent.
            InputModel.Country = null;
            await OnCallRateInputChange.InvokeAsync(InputModel);
        }
    }

    private void SetCountryComponent(string value)
    {
        if (CountryComponent is null)
        {
            return;
        }
        // Sets the displayed text without selecting any country option.
        CountryComponent.Text = value;
    }

    private async Task ClearInput()
    {
        await ClearCountryCallback();

        CountryComponent!.ClearAsync();
        // The fresh model keeps the selected currency. The parent may receive two events
        // here: one from ClearCountryCallback and this one.
        InputModel = new CallRateInputModel { Currency = InputModel.Currency };
        await OnCallRateInputChange.InvokeAsync(InputModel);
        _countryReadonly = false;
        StateHasChanged();
    }
}
