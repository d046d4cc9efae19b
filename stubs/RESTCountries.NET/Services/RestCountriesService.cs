// Stand-in for the RESTCountries.NET package (country data, not served): the countries are built
// from libphonenumber's supported regions and calling codes and .NET's RegionInfo names.
using System.Globalization;
using PhoneNumbers;
using RESTCountries.NET.Models;

namespace RESTCountries.NET.Services;

public static class RestCountriesService
{
    private static readonly Lazy<List<Country>> Countries = new(Load);

    // For CountryUtil (BrideMex.Account.Application), whose GetAll lists every country.
    public static IEnumerable<Country> GetAllCountries() => Countries.Value;

    /// <summary>The country of a two-letter code in any case, or null for an unknown code.</summary>
    public static Country? GetCountryByCode(string code) =>
        Countries.Value.Find(c => string.Equals(c.Cca2, code, StringComparison.OrdinalIgnoreCase));

    private static List<Country> Load()
    {
        PhoneNumberUtil phoneNumberUtil = PhoneNumberUtil.GetInstance();
        return phoneNumberUtil.GetSupportedRegions()
            .Select(region => Create(region, phoneNumberUtil.GetCountryCodeForRegion(region).ToString()))
            .OrderBy(c => c.Name.Common, StringComparer.InvariantCulture)
            .ToList();
    }

    private static Country Create(string region, string callingCode)
    {
        string flag = FlagImage(region);
        return new Country
        {
            Cca2 = region,
            Name = new CountryName { Common = EnglishName(region) },
            // One picture, the flag emoji drawn as SVG, serves both: no PNG is rendered.
            Flag = new CountryFlag { Svg = flag, Png = flag },
            Idd = new CountryIdd { Root = "+" + callingCode[0], Suffixes = [callingCode[1..]] },
            // The served data tells no sovereignty, so every region is listed.
            Independent = true,
        };
    }

    private static string EnglishName(string region)
    {
        try
        {
            return new RegionInfo(region).EnglishName;
        }
        catch (ArgumentException)
        {
            return region;
        }
    }

    // The flag emoji is the two regional indicator symbols of the code's letters.
    private static string FlagImage(string region)
    {
        string emoji = string.Concat(region.Select(letter => char.ConvertFromUtf32(0x1F1E6 + letter - 'A')));
        string svg = $"<svg xmlns='http://www.w3.org/2000/svg' viewBox='0 0 24 18'><text x='12' y='15' font-size='15' text-anchor='middle'>{emoji}</text></svg>";
        return "data:image/svg+xml;charset=utf-8," + Uri.EscapeDataString(svg);
    }
}
