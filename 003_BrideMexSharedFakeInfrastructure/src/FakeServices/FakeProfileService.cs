/*
 * Stands in for the profile service. Reading and saving profile settings are handed to the
 * dashboard sample data, and the notification-token update ignores both tokens and only reports
 * success.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Profile;
using BrideMex.Shared.FakeInfrastructure.FakeData.Dashboard;
using ProfileInfoFakeData = BrideMex.Shared.FakeInfrastructure.FakeData.Dashboard.ProfileInfoFakeData;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakeProfileService : IProfileService
{
    public Task<ApiResponseBase<ProfileInfoResponse>> GetProfileSettingAsync() => Task.FromResult(ProfileInfoFakeData.GetProfileInfoResponse());

    public async Task<ApiResponseBase<object>> UpdateNotificationTokenAsync(string? notificationToken = null, string? appleVoipNotificationToken = null)
    {
        // The half-second delay imitates a network round trip before the successful result is
        // returned.
        await Task.Delay(500);
        var result = new ApiResponseBase<object>
        {
            Success = true,
        };
        return result;
    }

    public Task<ApiResponseBase<ProfileInfoResponse>> SetProfileSettingAsync(ProfileInfoRequest userinfo) => Task.FromResult(ProfileInfoFakeData.SetProfileInfoResponse(userinfo));
}
