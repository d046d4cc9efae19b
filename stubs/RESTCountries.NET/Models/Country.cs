// Stand-in for the RESTCountries.NET package (country data, not served): the country record with
// the fields the BrideMex files read.
namespace RESTCountries.NET.Models;

public class Country
{
    /// <summary>ISO 3166-1 two-letter code, for example "NL".</summary>
    public string Cca2 { get; init; } = string.Empty;
    public CountryName Name { get; init; } = new();
    public CountryFlag Flag { get; init; } = new();
    public CountryIdd Idd { get; init; } = new();
    public bool Independent { get; init; }
}

public class CountryName
{
    public string Common { get; init; } = string.Empty;
}

public class CountryFlag
{
    public string Svg { get; init; } = string.Empty;
    public string Png { get; init; } = string.Empty;
}

/// <summary>The calling code split as Root ("+" and its first digit) and the rest in Suffixes: +31 is "+3" and "1".</summary>
public class CountryIdd
{
    public string Root { get; init; } = string.Empty;
    public List<string> Suffixes { get; init; } = [];
}
