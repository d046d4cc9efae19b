/*
 * Currencies the app offers: the base currency code and a list of currencies, each with a decimal
 * rate.
 */
namespace BrideMex.Account.Domain.Models.Currency;

public class CurrencyList
{
    public string BaseCurrency { get; set; } = string.Empty;
    public List<CurrencyModel> Items { get; set; } = [];
}

/// <summary>
/// ToString returns Name, so any control that prints the object shows the full name rather than
/// Code.
/// </summary>
public class CurrencyModel
{
    public int Id { get; set; }
    public string Code { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Symbol { get; set; } = string.Empty;
    public decimal Rate { get; set; }

    /// <summary>The text an autocomplete shows for the chosen currency.</summary>
    public override string ToString() => Name;
}
