/*
 * Fakes phone OTP verification by matching the code against fixed values and building a response
 * for each case. It keeps no state, so the same code always gives the same answer, and the attempt
 * counts never go down across calls. A success hands out a real token from AuthenticationStub, so
 * callers can go on to parse and refresh it.
 */
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.FakeInfrastructure.FakeData.Login;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.SignUp;

public static class VerifyPhoneOtpFakeData
{
    /// <summary>
    /// Only "123456" succeeds. "654321" fails with one attempt left, "666666" fails with none left,
    /// and any other code fails without the attempt counts. A success signs in the fake user John.
    /// </summary>
    public static ApiResponseBase<VerifyPhoneOtpDto> VerifyPhoneOtp(string otp, string invitationCode, ApplicationType application)
    {
        // fake Otp for valid one
        if (otp == "123456")
        {
            // The Personal user type and the caller's application go into the token claims. The
            // access and refresh tokens in the response are the same string.
            var token = AuthenticationStub.SuccessLogin(UserJonDoeFake.UserJohnDoeGpn, UserType.Personal, application);
            var data = new ApiResponseBase<VerifyPhoneOtpDto>
            {
                Success = true,
                Data = new VerifyPhoneOtpDto { AccessToken = token.AccessToken, RefreshToken = token.RefreshToken }
            };
            
            return data;
        }

        if (otp == "654321")
        {
            // With at most 2 failed attempts allowed, this stands for the first failure. Error = {
            // ... } has no new, so it fills the Error object the response already holds.
            var data = new ApiResponseBase<VerifyPhoneOtpDto>
            {
                Success = false,
                Error =
                {
                    Code = 13799103,
                    Message = "error Message",
                    Values = new Dictionary<string, string>
                    {
                        { "maximumFailedAttempts", "2" },
                        { "remainingAttempts", "1" }
                    }
                }
            };
            
            return data;
        }
        
        if (otp == "666666")
        {
            // Stands for the second of two allowed failures, so no attempts remain.
            var data = new ApiResponseBase<VerifyPhoneOtpDto>
            {
                Success = false,
                Error =
                {
                    Code = 13799103,
                    Message = "error Message",
                    Values = new Dictionary<string, string>
                    {
                        { "maximumFailedAttempts", "2" },
                        { "remainingAttempts", "0" }
                    }
                }
            };
            
            return data;
        }
        
        // Uses the same error code as the other failures, so callers can tell this case apart only
        // by the missing attempt counts in Values.
        var badData = new ApiResponseBase<VerifyPhoneOtpDto>
        {
            Success = false,
            Error =
            {
                Code = 13799103,
                Message = "error Message",
            }
        };
        
        return badData;
    }
}
