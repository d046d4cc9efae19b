/*
 * Invoice creation result carrying a checkout URL that is empty by default.
 */
namespace BrideMex.Account.Application.Dto.Invoices;

public class CreateInvoiceDto
{
    public string CheckoutUrl { get; set; } = string.Empty;
}
