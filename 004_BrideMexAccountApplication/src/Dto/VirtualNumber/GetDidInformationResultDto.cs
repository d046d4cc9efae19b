/*
 * Reports the maximum number of DID numbers allowed in a single order.
 */
namespace BrideMex.Account.Application.Dto.VirtualNumber
{
    public class GetDidInformationResultDto
    {
        public int MaximumDidNumberPerOrder { get; set; }
    }
}
