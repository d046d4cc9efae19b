using System.Globalization;

namespace BrideMex.Account.Application.Common.Utilities;

/// <summary>
/// Finds the specific cultures behind currency codes and culture names.
/// </summary>
public static class CultureUtil
{
    private static readonly CultureInfo[] _cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);

    /// <summary>
    /// The first specific culture whose region uses the currency; null when none does.
    /// </summary>
    public static CultureInfo? GetByCurrencyCode(string currencyCode) =>
        _cultures.FirstOrDefault(c => string.Equals(Region(c)?.ISOCurrencySymbol, currencyCode, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The specific culture of that name; null when there is none.
    /// </summary>
    public static CultureInfo? GetByName(string cultureName) =>
        _cultures.FirstOrDefault(c => string.Equals(c.Name, cultureName, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The currency of the culture's region, such as "USD" for "en-US"; empty when the culture is unknown.
    /// </summary>
    public static string GetCurrencyCode(string cultureName)
    {
        var culture = GetByName(cultureName);
        return culture is null ? string.Empty : Region(culture)?.ISOCurrencySymbol ?? string.Empty;
    }

    private static RegionInfo? Region(CultureInfo culture)
    {
        try
        {
            return new RegionInfo(culture.Name);
        }
        catch (ArgumentException)
        {
            return null;
        }
    }
}
