/*
 * A way to pay, with its currency, minimum and maximum amounts, and preset amounts to choose from.
 */
namespace BrideMex.Account.Domain.Models.Payment;

public class PaymentMethod
{
    public int PaymentMethodId { get; set; }
    public string DisplayTitle { get; set; } = string.Empty;
    public string Currency { get; set; } = string.Empty;
    public decimal MinAmount { get; set; }
    public decimal MaxAmount { get; set; }
    /// <summary>
    /// Preset Amounts are whole numbers stored as long, while MinAmount and MaxAmount are decimals.
    /// </summary>
    public List<long> Amounts { get; set; } = [];
    public bool Enabled { get; set; }
    /// <summary>
    /// Icon holds raw image bytes and starts as an empty array, not null.
    /// </summary>
    public byte[] Icon { get; set; } = [];
    public string Provider { get; set; } = string.Empty;
    public string Country { get; set; } = string.Empty;
    public string CountryIcon { get; set; } = string.Empty;
}
