/*
 * Holds a user's DID items, empty by default, together with a KycType status.
 */
namespace BrideMex.Account.Application.Dto.VirtualNumber;

using BrideMex.Account.Domain.Enums;

public class UserDidNumberResultDto
{
    public List<UserDidNumberItemDto> Items { get; set; } = [];
    public KycType KycStatus { get; set; }
}
