using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Profile;
using BrideMex.Shared.FakeInfrastructure.FakeData.Login;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.Dashboard;

public static class ProfileInfoFakeData
{
    /// <summary>
    /// John Doe's profile, built fresh on every call.
    /// </summary>
    public static ApiResponseBase<ProfileInfoResponse> GetProfileInfoResponse() => new()
    {
        Success = true,
        Data = new ProfileInfoResponse
        {
            Gpn = UserJonDoeFake.UserJohnDoeGpn,
            FirstName = "John",
            LastName = "Doe",
            Email = UserJonDoeFake.UserJohnDoeEmail,
            Phone = UserJonDoeFake.PhoneNumber,
            Country = "United States",
            CountryIso2 = "US",
            KycStatus = "Approved"
        }
    };

    /// <summary>
    /// Nothing is stored: the answer is the sample profile with the requested names, and a later
    /// GetProfileInfoResponse gives the sample names again.
    /// </summary>
    public static ApiResponseBase<ProfileInfoResponse> SetProfileInfoResponse(ProfileInfoRequest request)
    {
        var response = GetProfileInfoResponse();
        response.Data.FirstName = request.FirstName;
        response.Data.LastName = request.LastName;
        return response;
    }
}
