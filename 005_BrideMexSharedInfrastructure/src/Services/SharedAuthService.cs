/*
 * Wraps the authentication client for the account layer. Each method maps its arguments to one
 * client request model, awaits the call, and translates the outcome into an ApiResponseBase. Email
 * and phone one-time codes follow a request-then-verify sequence, and verification returns access
 * and refresh tokens. RefreshTokenAsync exchanges a token pair for a new one, and Logout ends the
 * session through the client. A response with Success false has its error mapped by
 * IErrorMapperService; an exception is caught, stored with SetExceptionResult and logged under the
 * method's name.
 */
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Common.Options;
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Shared.Infrastructure.Services;

public class SharedAuthService : ISharedAuthService
{
    private readonly IAuthClient authClient;
    private readonly IErrorMapperService errorMapperService;
    private readonly ILogger<SharedAuthService> logger;

    public SharedAuthService(
        IAuthClient authClient,
        IErrorMapperService errorMapperService,
        ILogger<SharedAuthService> logger)
    {
        this.authClient = authClient;
        this.errorMapperService = errorMapperService;
        this.logger = logger;
    }

    public async Task<ApiResponseBase<OtpResultDto>> RequestEmailOtpAsync(string email)
    {
        // Created outside the try so both the success path and the catch block fill in and return
        // this same object.
        var result = new ApiResponseBase<OtpResultDto>();

        try
        {
            var response = await authClient.RequestEmailOtpAsync(new RequestEmailOtpRequest
            {
                Email = email
            });

            // On success, Data and its RateLimit are dereferenced without null checks; if either
            // were null, the resulting NullReferenceException is handled by the catch block and
            // returned as an exception result.
            if (response.Success)
            {
                result.Success = true;
                // The client's rate-limit object is copied field by field into the domain
                // RateLimit, so callers see Count, Period and MinimumInterval without touching
                // client SDK types; RequestsCount, CreatedAt and Ttl pass through unchanged.
                result.Data = new OtpResultDto
                {
                    RequestsCount = response.Data.RequestsCount,
                    CreatedAt = response.Data.CreatedAt,
                    Ttl = response.Data.Ttl,
                    RateLimit = new RateLimit
                    {
                        Count = response.Data.RateLimit.Count,
                        Period = response.Data.RateLimit.Period,
                        MinimumInterval = response.Data.RateLimit.MinimumInterval
                    }
                };
            }
            else
            {
                // Success stays unset here; only the mapped error describes the failure.
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            // Exceptions are not rethrown: the caller gets a result whose Error is whatever
            // SetExceptionResult recorded, and that same Error goes into the log entry.
            result.SetExceptionResult(ex);
            logger.LogServiceException(ex, result.Error, "RequestEmailOtpAsync");
        }

        return result;
    }

    public async Task<ApiResponseBase<VerifyEmailOtpDto>> VerifyEmailOtpAsync(string code)
    {
        var result = new ApiResponseBase<VerifyEmailOtpDto>();

        try
        {
            // Only the code is sent; the email it was issued for is not part of this request.
            var response = await authClient.VerifyEmailOtpAsync(new VerifyEmailOtpRequest { Code = code });

            if (response.Success)
            {
                result.Success = true;
                // NewUser is copied along with both tokens.
                result.Data = new VerifyEmailOtpDto
                {
                    NewUser = response.Data.NewUser,
                    AccessToken = response.Data.AccessToken,
                    RefreshToken = response.Data.RefreshToken
                };
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            logger.LogServiceException(ex, result.Error, "VerifyEmailOtpAsync");
        }

        return result;
    }

    public async Task<ApiResponseBase<VerifyExternalEmailDto>> VerifyExternalEmailAsync(ExternalEmail externalEmail)
    {
        var result = new ApiResponseBase<VerifyExternalEmailDto>();

        try
        {
            // The external token and both names are forwarded as given, and the success mapping
            // matches VerifyEmailOtpAsync.
            var response = await authClient.VerifyExternalEmailAsync(new VerifyExternalEmailRequest
            {
                Token = externalEmail.Token,
                FirstName = externalEmail.FirstName,
                LastName = externalEmail.LastName,
            });

            if (response.Success)
            {
                result.Success = true;
                result.Data = new VerifyExternalEmailDto
                {
                    NewUser = response.Data.NewUser,
                    AccessToken = response.Data.AccessToken,
                    RefreshToken = response.Data.RefreshToken
                };
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            logger.LogServiceException(ex, result.Error, "VerifyExternalEmailAsync");
        }

        return result;
    }

    public async Task<ApiResponseBase<OtpResultDto>> RequestPhoneOtpAsync(string phoneNumber)
    {
        var result = new ApiResponseBase<OtpResultDto>();

        try
        {
            var response = await authClient.RequestPhoneOtpAsync(new RequestPhoneOtpInputModel
            {
                PhoneNumber = phoneNumber
            });

            if (response.Success)
            {
                result.Success = true;
                // Identical to the email OTP mapping but written out separately, so a change to
                // OtpResultDto or RateLimit has to be applied in both places.
                result.Data = new OtpResultDto
                {
                    RequestsCount = response.Data.RequestsCount,
                    CreatedAt = response.Data.CreatedAt,
                    Ttl = response.Data.Ttl,
                    RateLimit = new RateLimit
                    {
                        Count = response.Data.RateLimit.Count,
                        Period = response.Data.RateLimit.Period,
                        MinimumInterval = response.Data.RateLimit.MinimumInterval
                    }
                };
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            logger.LogServiceException(ex, result.Error, "RequestPhoneOtpAsync");
        }

        return result;
    }

    public async Task<ApiResponseBase<VerifyPhoneOtpDto>> VerifyPhoneOtpAsync(string code, string invitationCode)
    {
        var result = new ApiResponseBase<VerifyPhoneOtpDto>();

        try
        {
            // The invitation code travels in the same request as the OTP code.
            var response = await authClient.VerifyPhoneOtpAsync(new VerifyPhoneOtpRequest
            {
                Code = code,
                InvitationCode = invitationCode
            });

            if (response.Success)
            {
                result.Success = true;

                // Unlike the email verification results, this DTO carries no NewUser flag, only
                // the two tokens.
                result.Data = new VerifyPhoneOtpDto
                {
                    AccessToken = response.Data.AccessToken,
                    RefreshToken = response.Data.RefreshToken
                };
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            logger.LogServiceException(ex, result.Error, "VerifyPhoneOtpAsync");
        }

        return result;
    }

    public async Task<ApiResponseBase<TokenResponse>> RefreshTokenAsync(AccessTokenRenewal accessTokenRenewal)
    {
        var result = new ApiResponseBase<TokenResponse>();

        try
        {
            // Both the refresh token and the current access token are sent; on success the result
            // holds the new pair taken from the response.
            var response = await authClient.RefreshTokenAsync(new RefreshTokenRequest
            {
                RefreshToken = accessTokenRenewal.RefreshToken,
                AccessToken = accessTokenRenewal.AccessToken
            });

            if (response.Success)
            {
                result.Success = true;
                result.Data = new TokenResponse
                {
                    AccessToken = response.Data.AccessToken,
                    RefreshToken = response.Data.RefreshToken
                };
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            logger.LogServiceException(ex, result.Error, "RefreshTokenAsync");
        }

        return result;
    }

    public async Task<ApiResponseBase<object>> Logout()
    {
        var result = new ApiResponseBase<object>();

        try
        {
            // No request model is built; the client call takes no arguments.
            var response = await authClient.LogoutAsync();

            if (response.Success)
            {
                result.Success = true;
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            // The log label is a string literal, so it does not follow a rename of the method.
            logger.LogServiceException(ex, result.Error, "Logout");
        }

        return result;
    }
}
