/*
 * Invoice request holding a payment method id and a list of order identifiers that is empty by
 * default.
 */
using BrideMex.Account.Application.Dto.Business;

namespace BrideMex.Account.Application.Dto.Invoices;

public class CreateInvoiceRequest
{
    public int PaymentMethodId { get; set; }
    public ICollection<OrderIdentifierDto> Orders { get; set; } = new List<OrderIdentifierDto>();
}
