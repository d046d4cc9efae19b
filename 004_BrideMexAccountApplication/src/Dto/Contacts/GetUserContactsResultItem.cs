/*
 * A single contact number with its type label, both held as strings.
 */
namespace BrideMex.Account.Application.Dto.Contacts;

public class GetUserContactsResultItem
{
    public string Number { get; set; }
    public string Type { get; set; }
}
