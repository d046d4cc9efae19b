/*
 * Connects the contacts hub to the Fluxor store. InitialContacts makes sure the hub is connected,
 * registers a handler that dispatches each pushed contact list as a SetContactsInfoAction, and
 * then asks the hub for the list once. Search and lookup by number each fetch a fresh list from
 * the hub rather than reading the store.
 */
using Fluxor;
using BrideMex.Account.Application.Dto.Contacts;
using BrideMex.Account.Application.Services;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Services.Hub;
using BrideMex.Web.Infrastructure.Stores.Contacts;

namespace BrideMex.Web.Infrastructure.Services;

public class ContactService: IContactService
{
    private readonly IDispatcher _dispatcher;
    private IContactsHubService _contactsHubService;

    public ContactService(IDispatcher dispatcher
        , IBusinessUsersClient businessesUser
        , IContactsHubService contactsHubService
        , IndexedDbService indexedDbService
        , Microsoft.Extensions.Logging.ILogger<AuthenticationService> logger
    )
    {
        _dispatcher = dispatcher;
        _contactsHubService = contactsHubService;
    }

    public async Task InitialContacts()
    {
        await ConfigureContactsHubEvents();
    }

    public async Task GetAllContact()
    {
    }
    
    /// <summary>
    /// A response whose Data is null yields an empty list rather than null.
    /// </summary>
    public async Task<List<GetUserContactsResultDto>> SearchContacts(string searchText)
    {
        // Same match as the contacts search: name ignoring case, number by substring.
        return (await _contactsHubService.GenerateContactList()).Data?
            .Where(x => x.DisplayName.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                        x.Numbers.Any(phone => phone.Number.Contains(searchText)))
            .ToList() ?? [];
    }

    /// <summary>
    /// Numbers are compared by exact string equality, so "0123" and "123" do not match. The result
    /// is null when no contact matches or when Data is null.
    /// </summary>
    public async Task<GetUserContactsResultDto> GetContactByNumber(string phoneNumber)
    {
        return (await _contactsHubService.GenerateContactList()).Data?
            .FirstOrDefault(c => c.Numbers.Any(p => p.Number == phoneNumber));
    }

    private async Task ConfigureContactsHubEvents()
    {
        // Only a disconnected hub is initialized, so a hub that is connecting, reconnecting or
        // connected is not started a second time.
        if (_contactsHubService.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Disconnected)
        {
            await _contactsHubService.InitializeAsync();
        }

        // The list returned by the request below is not dispatched. The store is filled only
        // through the pushed ContactListConnected event, and a failed request is only written to
        // the console.
        _contactsHubService.ConfigureOnContactListConnected(OnChanged);
        var result = await _contactsHubService.GenerateContactList();
        if (result.Success == false)
        {
            Console.WriteLine(result.Error);
        }
    }
    
    private Task OnChanged(List<GetUserContactsResultDto> contacts)
    {
        _dispatcher.Dispatch(new SetContactsInfoAction(contacts));
        return Task.CompletedTask;
    }

    async Task UpgradeCallback()
    {
    }
}
