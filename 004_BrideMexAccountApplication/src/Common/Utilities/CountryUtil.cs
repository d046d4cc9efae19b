/*
 * Country lookups over the RESTCountries.NET data and libphonenumber. Codes map to flags and
 * names, phone numbers map to a region and then a name, and currency codes map to symbols through
 * CultureUtil.
 */
using System.Globalization;
using PhoneNumbers;
using RESTCountries.NET.Models;
using RESTCountries.NET.Services;

namespace BrideMex.Account.Application.Common.Utilities;

public static class CountryUtil
{
    public static List<Country> GetAll() => RestCountriesService.GetAllCountries().ToList();

    public static Country? GetByCode(string code) => RestCountriesService.GetCountryByCode(code);

    public static string GetFlagByCode(string code) => GetByCode(code)?.Flag.Svg ?? string.Empty;

    public static string GetNameByCode(string code) => GetByCode(code)?.Name.Common ?? code;

    public static string GetNameByPhoneNumber(string phoneNumber)
    {
        // Parsing with no default region reads only numbers in international form with a leading
        // plus. Anything it cannot parse yields an empty name.
        try
        {
            var util = PhoneNumberUtil.GetInstance();
            return GetNameByCode(util.GetRegionCodeForNumber(util.Parse(phoneNumber, null)));
        }
        catch (NumberParseException)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// With no culture for the currency, the code itself is returned.
    /// </summary>
    public static string GetCurrencySymbolByCurrencyCode(string currencyCode) =>
        CultureUtil.GetByCurrencyCode(currencyCode)?.NumberFormat.CurrencySymbol ?? currencyCode;
}
