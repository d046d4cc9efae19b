/*
 * Stores the chosen speaker device id in browser local storage under the fixed key
 * "CallSettingsSpeaker". The getter returns whatever the setter last wrote there, and both calls
 * pass straight through to the storage service.
 */
using Blazored.LocalStorage;
using BrideMex.Account.Application.Services;

namespace BrideMex.Web.Infrastructure.Services;

public class CallSettingsService: ICallSettingsService
{
    private ILocalStorageService _localStorage;

    public CallSettingsService(ILocalStorageService localStorage)
    {
        _localStorage = localStorage;
    }
    
    public ValueTask<string> GetSpeakerDeviceAsync()
    {
        return _localStorage.GetItemAsStringAsync("CallSettingsSpeaker");
    }

    public async Task SetSpeakerDeviceAsync(string speakerDeviceId)
    {
        await _localStorage.SetItemAsStringAsync("CallSettingsSpeaker", speakerDeviceId);
    }
}
