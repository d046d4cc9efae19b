/*
 * DID invoice request holding DID id and month items, empty by default, plus an integer payment
 * method.
 */
namespace BrideMex.Account.Application.Dto.VirtualNumber
{
    public class CreateDidNumberInvoiceRequestDto
    {
        public List<DidNumberPriceInfoRequestItemDto> DidList { get; set; } = new();

        public int PaymentMethod { get; set; }
    }
}
