/*
 * Paged list pairing ExtensionDto items with PaginationMeta; Items starts null, while Meta does
 * not.
 */
namespace BrideMex.Account.Application.Dto.Business;

public class BusinessUsersListDto
{
    public IEnumerable<ExtensionDto> Items { get; set; }
    public PaginationMeta Meta { get; set; } = new();
}
