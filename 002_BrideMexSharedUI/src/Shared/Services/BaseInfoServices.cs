using System.Globalization;
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.Currency;

namespace BrideMex.SharedUI.Shared.Services;

/// <summary>
/// The user's time zone, culture and currencies for this session.
/// </summary>
public class BaseInfoServices : IBaseInfoServices
{
    private static readonly CultureInfo[] Cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

    public string UserTimeZone { get; private set; } = TimeZoneInfo.Local.Id;
    public string BaseCurrency { get; private set; } = string.Empty;
    public string UserCulture { get; private set; } = CultureInfo.CurrentCulture.Name;
    public List<CurrencyModel> AvailableCurrencies { get; private set; } = [];

    public void SetBaseCurrency(string baseCurrency) => BaseCurrency = baseCurrency;

    public void SetAvailableCurrencies(List<CurrencyModel> availableCurrencies) => AvailableCurrencies = availableCurrencies;

    /// <summary>
    /// Takes the number's country as the user's and a culture of it: the one of the country's own
    /// language code (nl-NL), else English (en-GB), else the first; an unknown number changes nothing.
    /// </summary>
    public void SetUserCultureByPhoneNumber(string phoneNumber)
    {
        var region = PhoneUtil.GetCountryCode(phoneNumber);
        var cultures = Cultures.Where(c => c.Name.EndsWith("-" + region, StringComparison.OrdinalIgnoreCase)).ToList();
        if (string.IsNullOrEmpty(region) || cultures.Count == 0)
        {
            return;
        }

        PhoneUtil.UserCountryCode = region;
        UserCulture = (cultures.Find(c => c.TwoLetterISOLanguageName.Equals(region, StringComparison.OrdinalIgnoreCase))
                       ?? cultures.Find(c => c.TwoLetterISOLanguageName == "en")
                       ?? cultures[0]).Name;
    }

    /// <summary>
    /// The browser's time zone, which is the local one in WebAssembly.
    /// </summary>
    public Task SetUserTimeZone()
    {
        UserTimeZone = TimeZoneInfo.Local.Id;
        return Task.CompletedTask;
    }
}
