/*
 * Wraps a SignalR hub connection for user contacts. The connection is created against a base URL
 * read from local storage, and callers then invoke hub methods to fetch personal or business
 * contacts or register a handler for pushed contact lists. HubConnection comes from the base
 * class, so CreateConnectionAsync has to run before any invoke or handler registration.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.SignalR.Client;
using BrideMex.Account.Application.Common.Options;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Dto.Contacts;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.Infrastructure.Services.Configuration;
using BrideMex.Shared.Infrastructure.Services.Hub;

namespace BrideMex.Web.Infrastructure.Services;

public class ContactHubService : HubServiceBase, IContactsHubService
{
    private readonly ISyncLocalStorageService _localStorageService;
    public ContactHubService(IHubConnectionFactory hubConnectionFactory
        , ISyncLocalStorageService localStorageService
        , ApplicationOptions applicationOptions)
        : base(hubConnectionFactory)
    {
        _localStorageService = localStorageService;
    }

    public async Task<ApiResponseBase<List<GetUserContactsResultDto>>> GenerateContactList()
    {
        return await HubConnection.InvokeAsync<ApiResponseBase<List<GetUserContactsResultDto>>>("GetUserContacts");
    }

    public async Task<ApiResponseBase<List<ExtensionDto>>> BusinessContacts()
    {
        return await HubConnection.InvokeAsync<ApiResponseBase<List<ExtensionDto>>>("GetBusinessContacts");
    }

    public void ConfigureOnContactListConnected(Func<List<GetUserContactsResultDto>, Task> action)
    {
        // Removing earlier handlers first means repeated registration leaves exactly one callback
        // for "ContactListConnected". Without it, each call would add another callback and every
        // push would fire all of them.
        HubConnection.Remove("ContactListConnected");
        HubConnection.On("ContactListConnected", action);
    }

    public override ValueTask CreateConnectionAsync()
    {
        // The base address is read synchronously from the "ContactBaseUrl" key, which lets this
        // override finish without awaiting anything.
        var baseAddress = _localStorageService.GetItem<string>("ContactBaseUrl");
        base.CreateConnection("hub/user-contacts", baseAddress);
        return ValueTask.CompletedTask;
    }
}
