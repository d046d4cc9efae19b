/*
 * Price summary of several orders: overall totals, plus one OrderPriceSummaryDto per order in
 * Items with its own subtotal, discount, tax, total and quantity. Currency and UserCurrency are
 * kept apart, with ExchangeRate beside them.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Application.Dto.Orders;

public class OrdersPriceSummaryResultDto
{
    public string Currency { get; set; } = string.Empty;
    public string UserCurrency { get; set; } = string.Empty;
    public decimal ExchangeRate { get; set; }
    public decimal Subtotal { get; set; }
    public decimal Tax { get; set; }
    public decimal TotalPrice { get; set; }
    public decimal Discount { get; set; }
    public List<OrderPriceSummaryDto> Items { get; set; } = [];
}

public class OrderPriceSummaryDto
{
    public Guid OrderId { get; set; }
    public OrderType OrderType { get; set; }
    public decimal Subtotal { get; set; }
    public decimal Discount { get; set; }
    public decimal Tax { get; set; }
    public decimal TotalPrice { get; set; }
    public int Quantity { get; set; }
}
