/*
 * Fluxor reducers for the contacts state: setting contacts sorts them and groups them by initial
 * letter, and searching filters those groups by name or phone number.
 */
using Fluxor;
using BrideMex.Account.Application.Dto.Contacts;

namespace BrideMex.Web.Infrastructure.Stores.Contacts;

public static class ContactsReducers
{
    [ReducerMethod]
    public static ContactsState ReduceSetAction(ContactsState state, SetContactsInfoAction action)
    {
        // A null list resets to a fresh empty state instead of keeping the old contacts.
        if (action.Contacts == null)
        {
            return new ContactsState();
        }
        // Sorting before grouping keeps groups and their members alphabetical; initials are
        // compared ignoring case, so "alberto" and "Ana" share one group keyed "a", the initial of
        // the first one in sorted order.
        ContactsState newState = new(action.Contacts
            .OrderBy(x => x.DisplayName)
            .GroupBy(
                contact => contact.DisplayName[0].ToString(),
                StringComparer.OrdinalIgnoreCase)
            .Select(group => new ContactGroup(
                group.Key,
                group.ToList()))
            .ToList());
        return newState;
    }

    [ReducerMethod]
    public static ContactsState ReduceOnSearch(ContactsState state, SearchContactAction action)
    {
        // A null query leaves the state untouched, while an empty query matches every contact and
        // so shows the full list.
        if (action.Query == null)
        {
            return state;
        }

        // Name matching ignores case while number matching does not; groups left empty are
        // dropped. The filter runs over the full list, which the state keeps.
        ContactsState newState = state with { Contacts =
            state.AllContacts
                .Select(group => new ContactGroup(
                    group.GroupName,
                    group
                        .Where(con => con.DisplayName.Contains(action.Query, StringComparison.InvariantCultureIgnoreCase) ||
                                      con.Numbers.Any(phone => phone.Number.Contains(action.Query)))
                        .ToList()
                ))
                .Where(group => group.Any())
                .ToList()
            };
        return newState;
    }
}
