/*
 * Price-details request holding DID id and month items and a currency string, both empty by
 * default.
 */
namespace BrideMex.Account.Application.Dto.VirtualNumber
{
    public class DidNumberPriceDetailsRequestDto
    {
        public List<DidNumberPriceInfoRequestItemDto> DidList { get; set; } = new();

        public string Currency { get; set; } = string.Empty;
    }
}
