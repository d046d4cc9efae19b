/*
 * Shapes the dashboard reads: balances in a base currency and the user's currency with the rate
 * between them, the user's direct numbers, and the phone client's connection details. BalanceModel
 * holds the two balances as MoneyModel values, while DashboardInfoModel keeps each one as a
 * currency code plus a decimal. Every string, list and nested object starts non-null.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Domain.Models.Dashboard;

public class BalanceModel
{
    public MoneyModel Base { get; set; } = new();
    public MoneyModel User { get; set; } = new();
    /// <summary>
    /// Both balances are set from outside; nothing here works out one from the other using
    /// ExchangeRate.
    /// </summary>
    public decimal ExchangeRate { get; set; }
}

public class WebUserInfoModel
{
    public string Gpn { get; set; } = string.Empty;
    public List<DidModel> DidList { get; set; } = [];
    /// <summary>
    /// PrimaryNumber is a plain string, not a reference to an entry in DidList.
    /// </summary>
    public string PrimaryNumber { get; set; } = string.Empty;
    /// <summary>
    /// This IsOnline flag is separate from SipClient.IsOnline, and each is stored as given.
    /// </summary>
    public bool IsOnline { get; set; }
    public SipClientModel SipClient { get; set; } = new();
}

public class DidModel
{
    public string Number { get; set; } = string.Empty;
    public string Type { get; set; } = string.Empty;
    public string CountryFlag { get; set; } = string.Empty;
    /// <summary>
    /// Status is Processing, the first member of DirectNumberStatusType, when not set.
    /// </summary>
    public DirectNumberStatusType Status { get; set; }
}

/// <summary>
/// The phone app the user's calls ring on, and how well it is connected.
/// </summary>
public class SipClientModel
{
    public bool IsOnline { get; set; }
    public string Quality { get; set; } = string.Empty;
    public string PhoneModel { get; set; } = string.Empty;
    public string PhoneType { get; set; } = string.Empty;
    public string InternetServiceProvider { get; set; } = string.Empty;
    public int SipClientLatencyMs { get; set; }
    public string SipClientIpAddress { get; set; } = string.Empty;
    public string CountryCode { get; set; } = string.Empty;
}

/// <summary>
/// The dashboard's figures: the user's numbers and balance in the base and the user's currency.
/// </summary>
public class DashboardInfoModel
{
    public string Gpn { get; set; } = string.Empty;
    public string BaseCurrency { get; set; } = string.Empty;
    public decimal BalanceBaseCurrency { get; set; }
    public string UserCurrency { get; set; } = string.Empty;
    public decimal BalanceUserCurrency { get; set; }
    public decimal ExchangeRate { get; set; }
    public List<DidModel> DidList { get; set; } = [];
    public string PrimaryNumber { get; set; } = string.Empty;
}

public class DirectNumberDashboardDto
{
    public string Number { get; set; } = string.Empty;
    public string Type { get; set; } = string.Empty;
    /// <summary>
    /// KycStatus is None when not set.
    /// </summary>
    public KycType KycStatus { get; set; }
    public bool IsActive { get; set; }
}
