/*
 * A titled period with a decimal cost; Title defaults to empty.
 */
namespace BrideMex.Account.Application.Dto.VirtualNumber
{
    public class PeriodDto
    {
        public string Title { get; set; } = string.Empty;

        public decimal Cost { get; set; }
    }
}
