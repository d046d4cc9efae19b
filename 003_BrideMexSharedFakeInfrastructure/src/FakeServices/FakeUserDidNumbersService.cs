/*
 * Every call waits 500 ms and then returns the UserDidNumberFakeData sample as Data, with Success
 * set to true; nothing is filtered or paged.
 */
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.FakeInfrastructure.FakeData;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakeUserDidNumbersService : IUserDidNumbersService
{
    public async Task<ApiResponseBase<UserDidNumberResultDto>> GetUserDidNumbersAsync()
    {
        await Task.Delay(500);
        var didNumbers = UserDidNumberFakeData.GetUserDidNumberResultDto();

        return new ApiResponseBase<UserDidNumberResultDto>()
        {
            Success = true,
            Data = didNumbers
        };
    }
}
