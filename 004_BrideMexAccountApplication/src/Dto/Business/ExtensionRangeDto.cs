/*
 * Describes an extension range by a Length plus From and To integers.
 */
namespace BrideMex.Account.Application.Dto.Business;

public class ExtensionRangeDto
{
    public int Length { get; set; }
    public int From { get; set; }
    public int To { get; set; }
}
