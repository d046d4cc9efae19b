using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.FakeInfrastructure.FakeData.Login;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.SignUp;

public static class VerifyEmailOtpFakeData
{
    /// <summary>
    /// The result depends only on exact matches: "123456" succeeds for an existing user, "654321"
    /// fails with one attempt left, and "666666" fails with none left. Any other input, including
    /// null, falls through to the final failure, which has no Values. The existing user is the fake
    /// user John, signed in by the success's tokens.
    /// </summary>
    public static ApiResponseBase<VerifyEmailOtpDto> VerifyEmailOtp(string otp, ApplicationType application)
    {
        if (otp == "123456")
        {
            var token = AuthenticationStub.SuccessLogin(UserJonDoeFake.UserJohnDoeGpn, UserType.Personal, application);
            return new()
            {
                Success = true,
                Data = new()
                {
                    NewUser = false,
                    AccessToken = token.AccessToken,
                    RefreshToken = token.RefreshToken
                }
            };
        }
        else if (otp == "654321")
        {
            // Error = { ... } is a nested initializer that sets properties on an existing Error
            // object. If ApiResponseBase did not create Error itself, this would throw
            // NullReferenceException.
            return new()
            {
                Success = false,
                Error =
                {
                    Code = 13799103,
                    Message = "error Message",
                    Values = new Dictionary<string, string>
                    {
                        {"maximumFailedAttempts", "2"},
                        {"remainingAttempts", "1"}
                    },
                }
            };
        }
        else if (otp == "666666")
        {
            return new()
            {
                Success = false,
                Error =
                {
                    Code = 13799103,
                    Message = "error Message",
                    Values = new Dictionary<string, string>
                    {
                        {"maximumFailedAttempts", "2"},
                        {"remainingAttempts", "0"}
                    },
                }
            };
        }
        else    
        {
            return new()
            {
                Success = false,
                Error =
                {
                    Code = 13799103,
                    Message = "error Message",
                }
            };
        }
    }
}
