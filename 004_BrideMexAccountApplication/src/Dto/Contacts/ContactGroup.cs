/*
 * Contact list tagged with a group name; the constructor copies the given contacts into the base
 * List, so later changes to the source list do not show here.
 */
namespace BrideMex.Account.Application.Dto.Contacts
{
    public class ContactGroup : List<GetUserContactsResultDto>
    {
        public string GroupName { get; private set; }
        public ContactGroup(string groupName, List<GetUserContactsResultDto> contacts) : base(contacts) => GroupName = groupName;
    }
}
