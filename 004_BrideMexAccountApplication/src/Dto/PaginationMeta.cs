/*
 * Paging metadata made of a Total count plus From and To integers.
 */
namespace BrideMex.Account.Application.Dto;

public class PaginationMeta
{
    public int Total { get; set; }
    public int From { get; set; }
    public int To { get; set; }
}
