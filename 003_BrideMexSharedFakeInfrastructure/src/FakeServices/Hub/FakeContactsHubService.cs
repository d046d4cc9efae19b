/*
 * Contacts hub without a live connection: contacts come from ContactFakeData and business staff
 * from BusinessUserFakeData. The only state is one stored handler, set by
 * ConfigureOnContactListConnected.
 */
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Dto.Contacts;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.FakeInfrastructure.FakeData;
using BrideMex.Shared.FakeInfrastructure.FakeData.Business;
using BrideMex.Shared.Infrastructure.Services.Hub;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices.Hub;

/// <summary>
/// Contacts hub stub: a contact list request pushes the sample contacts to the configured handler,
/// as the server's "ContactListConnected" would, and returns them too.
/// </summary>
public class FakeContactsHubService : FakeHubService, IContactsHubService
{
    /// <summary>
    /// Only one handler is kept, so a second configure call replaces the first.
    /// </summary>
    private Func<List<GetUserContactsResultDto>, Task>? _onContactListConnected;

    public async Task<ApiResponseBase<List<GetUserContactsResultDto>>> GenerateContactList()
    {
        var contacts = ContactFakeData.GetContactsList();
        // With no handler configured, the contacts are only returned. With one, it is awaited
        // first, so it sees the list before the caller gets the response.
        if (_onContactListConnected is not null)
        {
            await _onContactListConnected(contacts);
        }

        return new ApiResponseBase<List<GetUserContactsResultDto>> { Success = true, Data = contacts };
    }

    public Task<ApiResponseBase<List<ExtensionDto>>> BusinessContacts()
        => Task.FromResult(new ApiResponseBase<List<ExtensionDto>> { Success = true, Data = BusinessUserFakeData.GetBusinessExtensions().Items.ToList() });

    public void ConfigureOnContactListConnected(Func<List<GetUserContactsResultDto>, Task> action) => _onContactListConnected = action;

    /// <summary>
    /// Does nothing, so GenerateContactList works whether or not this was called.
    /// </summary>
    public ValueTask CreateConnectionAsync() => ValueTask.CompletedTask;
}
