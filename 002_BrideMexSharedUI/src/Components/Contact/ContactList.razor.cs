/*
 * Filters the contact groups held in the Fluxor contacts state and passes a picked contact to the
 * parent through a callback. OnInitialized seeds the displayed list from the store.
 * SearchInContactGroupList replaces that list with SearchContact's result for the current Search
 * text. OnContactSelected forwards a chosen contact to SelectedContact.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using BrideMex.Account.Application.Dto.Contacts;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Web.Infrastructure.Stores.Contacts;

namespace BrideMex.SharedUI.Components.Contact;

public partial class ContactList : FluxorComponent
{
    private const string SearchIcon =
        "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15.5 14h-.79l-.28-.27C15.41 12.59 16 11.11 16 9.5 16 5.91 13.09 3 9.5 3S3 5.91 3 9.5 5.91 16 9.5 16c1.61 0 3.09-.59 4.23-1.57l.27.28v.79l5 4.99L20.49 19l-4.99-5zm-6 0C7.01 14 5 11.99 5 9.5S7.01 5 9.5 5 14 7.01 14 9.5 11.99 14 9.5 14z\"/>";

    [Parameter] 
    public EventCallback<GetUserContactsResultDto> SelectedContact { get; set; }
    
    [Parameter] 
    public string ListHeightStyle { get; set; } = string.Empty;
    
    [Inject] 
    private IState<ContactsState> ContactState { get; set; } = null!;

    private List<ContactGroup> DisplayedContactGroupList { get; set; } = [];
    private string Search { get; set; } = string.Empty;
    private bool IsLoading { get; set; } = true;
    
    

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // The store's list is read only once here; later searches replace this reference rather
        // than changing the store's groups.
        DisplayedContactGroupList = ContactState.Value.Contacts;
        IsLoading = false;
    }
    

    protected IEnumerable<ContactGroup> SearchContact(string query)
    {
        // A whitespace-only query returns the store's list itself, unfiltered.
        if (string.IsNullOrWhiteSpace(query))
            return ContactState.Value.Contacts;

        // Builds new groups that hold only matches. The name match ignores case, while the phone
        // match is a plain substring test. For example, the query "55" keeps a contact whose
        // number is 5551234, and the Where that follows drops groups left empty.
        return ContactState.Value.Contacts.Select(group =>
                new ContactGroup(group.GroupName,
                    group.Where(contact =>
                            contact.DisplayName.Contains(query, StringComparison.InvariantCultureIgnoreCase) ||
                            contact.Numbers.Any(phone => phone.Number.Contains(query)))
                        .ToList()))
            .Where(group => group.Any())
            .ToList();
    }
    

    private void SearchInContactGroupList()
    {
        // Only the empty string stops here; a whitespace-only Search continues and yields the full
        // list.
        if (string.IsNullOrEmpty(Search))
            return;
        IsLoading = true;

        DisplayedContactGroupList = SearchContact(Search)
            .ToList();

        IsLoading = false;
        StateHasChanged();
    }

    private void OnContactSelected(GetUserContactsResultDto contact)
    {
       // The returned task is not awaited, so this method returns before the parent's handler
       // finishes.
       SelectedContact.InvokeAsync(contact);
    }
}
