/*
 * One contact's display data, status, member type and phone numbers; Numbers defaults to an empty
 * list, while the string fields start null.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Application.Dto.Contacts;

public class GetUserContactsResultDto
{
    public string DisplayName { get; set; }
    public string NameAbbreviation { get; set; }
    public string Avatar { get; set; }
    public ContactStatus Status { get; set; }
    public List<GetUserContactsResultItem> Numbers { get; set; } = [];

    public MemberType MemberType { get; set; }
}
