/*
 * Builds a canned successful phone OTP request response. It carries the same fixed rate limit,
 * count and TTL as the email success, with CreatedAt set to local time on each call.
 */
using BrideMex.Account.Application.Common.Options;
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.SignUp;

public static class RequestPhoneOtpFakeData
{
    public static ApiResponseBase<OtpResultDto> RequestPhoneOtpAsync(string phoneNumber)
    {
        // Same values as RequestEmailOtpFakeData.SuccessRegisterEmail, so the phone and email
        // flows report matching limits.
        var result = new OtpResultDto()
        {
           RateLimit = new RateLimit
           {
               Count = 10,
               Period = 8500,
               MinimumInterval = 9
           },
           RequestsCount = 5,
           Ttl = 300,
           CreatedAt = DateTime.Now
        };

        return new()
        {
            Success = true,
            Data = result
        };
    }
}
