/*
 * Result of creating a DID invoice: a checkout URL, empty by default.
 */
namespace BrideMex.Account.Application.Dto.VirtualNumber
{
    public class CreateDidNumberInvoiceResultDto
    {
        public string CheckoutUrl { get; set; } = string.Empty;
    }
}
