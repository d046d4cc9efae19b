/*
 * Builds canned OTP request responses for email sign-up. The success result pairs a fixed rate
 * limit, request count and TTL with the current local time. The failure result returns whatever
 * error the caller passes in.
 */
using BrideMex.Account.Application.Common.Options;
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.SignUp;

public static class RequestEmailOtpFakeData
{
    public static ApiResponseBase<OtpResultDto> SuccessRegisterEmail(string email)
    {
        // Only CreatedAt varies from call to call. It uses local DateTime.Now, while the other
        // fields are fixed.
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

    /// <summary>
    /// Sets only Success and Error, so the caller chooses the error code and message the test sees.
    /// </summary>
    public static ApiResponseBase<OtpResultDto> FailRegisterEmail(string email, Error error)
        => new()
        {
            Success = false,
            Error = error
        };
}
