using BrideMex.Account.Domain.Models.Currency;

namespace BrideMex.Account.Domain.Models.CallRate;

public class CallRateModel
{
    public string Country { get; set; } = string.Empty;
    public string CountryCode { get; set; } = string.Empty;
    public string Carrier { get; set; } = string.Empty;
    public string Area { get; set; } = string.Empty;
    public decimal Rate { get; set; }
    public int InitialBlock { get; set; }
    public int BillingBlock { get; set; }
    public string Gpn { get; set; } = string.Empty;
    public string Number { get; set; } = string.Empty;
    public string NumberType { get; set; } = string.Empty;
}

/// <summary>
/// What the call rate form asks for: a country or a phone number, and the currency to price in.
/// </summary>
public class CallRateInputModel
{
    public CountryModel? Country { get; set; }
    public string? PhoneNumber { get; set; }
    public CurrencyModel? Currency { get; set; }
}
