/*
 * Asks for a price summary of identified orders in one currency; both fields default to empty.
 */
using BrideMex.Account.Application.Dto.Business;

namespace BrideMex.Account.Application.Dto.Orders;

public class OrdersPriceSummaryRequest
{
    public ICollection<OrderIdentifierDto> Orders { get; set; } = new List<OrderIdentifierDto>();
    public string Currency { get; set; } = string.Empty;
}
