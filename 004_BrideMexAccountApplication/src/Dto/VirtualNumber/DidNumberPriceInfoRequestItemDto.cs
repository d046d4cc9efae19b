/*
 * One requested DID, given by its long id and an integer Month.
 */
namespace BrideMex.Account.Application.Dto.VirtualNumber
{
    public class DidNumberPriceInfoRequestItemDto
    {
        public long DidId { get; set; }

        public int Month { get; set; }
    }
}
