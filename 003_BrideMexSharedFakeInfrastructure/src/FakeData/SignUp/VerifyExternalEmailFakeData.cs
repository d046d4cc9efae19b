/*
 * Answers any email verification with success and an empty result, whatever email is passed, and
 * keeps no state between calls.
 */
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.SignUp;

public static class VerifyExternalEmailFakeData
{
    public static ApiResponseBase<VerifyExternalEmailDto> VerifyEmailOtp(ExternalEmail externalEmail)
    {
        var data = new ApiResponseBase<VerifyExternalEmailDto>
        {
            Success = true,
            Data = new VerifyExternalEmailDto()
        };
        
        return data;
    }
}
