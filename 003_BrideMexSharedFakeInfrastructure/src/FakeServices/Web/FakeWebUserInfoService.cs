/*
 * Returns the DashboardFakeData web user info sample with Success set to true and no delay;
 * Task.FromResult makes the await complete at once.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Shared.FakeInfrastructure.FakeData.Dashboard;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices.Web;

public class FakeWebUserInfoService : IWebUserInfoService
{
    public async Task<ApiResponseBase<WebUserInfoModel>> GetWebUserInfoAsync()
    {
        var data = DashboardFakeData.GetWebUserInfoSample();

        var result = new ApiResponseBase<WebUserInfoModel>()
        {
            Success = true,
            Data = data
        };

        return await Task.FromResult(result);
    }
}
