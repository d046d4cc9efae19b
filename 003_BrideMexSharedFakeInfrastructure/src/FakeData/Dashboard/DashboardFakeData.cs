/*
 * Builds a new sample web user on each call, with a fixed GPN and primary number and the two DIDs
 * from DidFakeData.SampleDidList1.
 */
using BrideMex.Account.Domain.Models.Dashboard;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.Dashboard;

public static class DashboardFakeData
{
    public static WebUserInfoModel GetWebUserInfoSample()
    {
        // Create a sample WebUserInfoModel instance
        var sampleWebUserInfo = new WebUserInfoModel
        {
            Gpn = "9000",
            DidList = DidFakeData.SampleDidList1(),
            PrimaryNumber = "+60120000138"
        };
        
        return sampleWebUserInfo;
    }
}
