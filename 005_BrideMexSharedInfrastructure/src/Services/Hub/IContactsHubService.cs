/*
 * Hub contract for contacts: requests the user's contact list and business extensions, each
 * wrapped in ApiResponseBase. It also registers a handler that receives a contact list.
 */
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Dto.Contacts;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Shared.Infrastructure.Services.Hub;

public interface IContactsHubService : IHubService
{
    Task<ApiResponseBase<List<GetUserContactsResultDto>>> GenerateContactList();

    Task<ApiResponseBase<List<ExtensionDto>>> BusinessContacts();


    void ConfigureOnContactListConnected(Func<List<GetUserContactsResultDto>, Task> action);

    ValueTask CreateConnectionAsync();
}
