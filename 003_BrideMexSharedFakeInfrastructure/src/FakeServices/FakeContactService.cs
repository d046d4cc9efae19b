using BrideMex.Account.Application.Dto.Contacts;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.FakeInfrastructure.FakeData;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

/// <summary>
/// Serves contact lookups from an in-memory list after a fixed 500 ms delay, without calling a back
/// end.
/// </summary>
public class FakeContactService : IContactService
{
    private readonly List<GetUserContactsResultDto> _allContacts = new();
    
    /// <summary>
    /// The fake has no hub, so the initial contacts are the sample list.
    /// </summary>
    public Task InitialContacts() => GetAllContact();

    public async Task GetAllContact()
    {
        await Task.Delay(500);
        // The sample list replaces what was cached, so searches find its contacts.
        _allContacts.Clear();
        _allContacts.AddRange(ContactFakeData.GetContactsList());
    }
    
    /// <summary>
    /// A name matches case-insensitively, but a phone number matches only by exact, case-sensitive
    /// substring.
    /// </summary>
    public async Task<List<GetUserContactsResultDto>> SearchContacts(string searchText)
    {
        await Task.Delay(500);
        
        return _allContacts.Where(x => x.DisplayName.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                                       x.Numbers.Any(phone => phone.Number.Contains(searchText)))
            .ToList();
    }
    
    public async Task<GetUserContactsResultDto?> GetContactByNumber(string phoneNumber)
    {
        await Task.Delay(500);

        // If several contacts share the number, the first one in list order is returned; null when
        // none matches.
        var contact = _allContacts.FirstOrDefault(c => c.Numbers.Any(p => p.Number == phoneNumber));
        return contact ?? null;
    }
}
