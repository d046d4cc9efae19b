/*
 * Fetches contact settings on initialization, stores the returned base address in platform
 * storage, and then starts the contact service's initial load. An exception shows an error toast
 * whose retry action reruns the whole sequence and logs the error.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Services;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Contact;

public class GetContacts : ComponentBase
{
    [Inject]
    private IUserInfoService UserInfoService { get; set; } = null!;

    [Inject]
    private IContactService ContactService { get; set; } = null!;

    [Inject]
    private IPlatformStorageService PlatformStorageService { get; set; } = null!;
    
    [Inject]
    private ToastUtil Toast { get; set; } = null!;

    [Inject] 
    private ILogger<GetContacts> Logger { get; set; }  = null!;

    protected override async Task OnInitializedAsync()
    {
        try
        {
            var result =await UserInfoService.GetContactSettingsAsync();
            // An unsuccessful result ends here with no toast and no log; only exceptions reach the
            // catch block.
            if (result.Success)
            {
                // The address is written under "ContactBaseUrl" before InitialContacts is called,
                // so it is already in storage when that load begins.
                PlatformStorageService.Set("ContactBaseUrl", result.Data.BaseAddress);
                await ContactService.InitialContacts();
            }
        }
        catch(Exception e)
        {
            // Each retry repeats the settings request and the storage write as well as the contact
            // load.
            Toast.ShowError(
                UnknownErrorResource.SomethingIsWrong,
                UnknownErrorResource.WeWereUnableToConnect,
                UnknownErrorResource.Close,
                UnknownErrorResource.TryAgain,
                async void () => { await OnInitializedAsync(); });
            Logger.LogError(e,"Error in get contacts");
        }
    }
}
