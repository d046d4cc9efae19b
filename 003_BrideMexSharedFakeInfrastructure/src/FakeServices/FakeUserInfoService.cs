/*
 * Serves user account data from static fake stores with Success = true. The balance comes after a
 * 500 ms delay, the SIP settings sample comes back at once, and the contact settings are a fresh
 * empty ContactSettings.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Account.Domain.Models.Sip;
using BrideMex.Shared.FakeInfrastructure.FakeData;
using BrideMex.Account.Domain.Models.Contact;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakeUserInfoService : IUserInfoService
{
    public async Task<ApiResponseBase<BalanceModel>> GetBalanceAsync()
    {
        await Task.Delay(500);
        var data = UserInfoFakeData.GetBalanceModel();

        return new ApiResponseBase<BalanceModel>()
        {
            Success = true,
            Data = data
        };
    }
    
    /// <summary>
    /// Unlike GetBalanceAsync there is no delay. Task.FromResult yields a task that is already
    /// finished, so the await completes synchronously.
    /// </summary>
    public async Task<ApiResponseBase<SipSettingsModel>> GetUserSipSettingsAsync()
    {
        var sipSettings = SipFakeData.GetSipSettingsSample();

        var result = new ApiResponseBase<SipSettingsModel>()
        {
            Success = true,
            Data = sipSettings
        };

        return await Task.FromResult(result);
    }

    /// <summary>
    /// The fake contacts hub needs no address, so the settings are empty.
    /// </summary>
    public Task<ApiResponseBase<ContactSettings>> GetContactSettingsAsync()
    {
        // The method is not marked async, so the completed task is handed back directly.
        return Task.FromResult(new ApiResponseBase<ContactSettings> { Success = true, Data = new ContactSettings() });
    }
}
