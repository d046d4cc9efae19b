/*
 * Virtual number shapes: a user's number with its DidType and active flag, and a price breakdown.
 * The breakdown holds overall totals, two currencies, an exchange rate and Items with each
 * number's monthly fee, setup fee and total.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Application.Dto.VirtualNumber;

public class UserDidNumberItemDto
{
    public string Number { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public DidType Type { get; set; }
    public bool IsActive { get; set; }
}

public class DidNumberPriceDetailsResultDto
{
    public decimal ExchangeRate { get; set; }
    public string Currency { get; set; } = string.Empty;
    public string UserCurrency { get; set; } = string.Empty;
    public decimal Discount { get; set; }
    public decimal Subtotal { get; set; }
    public decimal Tax { get; set; }
    public decimal TotalPrice { get; set; }
    public List<DidNumberPriceItemDto> Items { get; set; } = [];
}

public class DidNumberPriceItemDto
{
    /// <summary>
    /// Items are keyed by a numeric DidId, and each states its own Currency and Country.
    /// </summary>
    public long DidId { get; set; }
    public string Currency { get; set; } = string.Empty;
    public string Country { get; set; } = string.Empty;
    public string PhoneNumber { get; set; } = string.Empty;
    public decimal MonthlyFee { get; set; }
    public decimal SetupFee { get; set; }
    public decimal TotalPrice { get; set; }
}
