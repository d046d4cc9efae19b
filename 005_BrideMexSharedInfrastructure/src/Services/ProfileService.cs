/*
 * Adapts the customer profile client to the account layer's ApiResponseBase envelope. Each method
 * builds an empty result, calls one IProfileClient endpoint, and copies either the payload or a
 * mapped error into that result. When the client reports Success false, its error goes through
 * IErrorMapperService. When the call throws, the exception is caught and stored by
 * SetExceptionResult, so callers get a result object rather than an exception.
 */
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Common.Options;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Profile;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Shared.Infrastructure.Services;

public class ProfileService : IProfileService
{
    private readonly IProfileClient profileClient;
    private readonly IErrorMapperService errorMapperService;
    private readonly ILogger<ProfileService> logger;

    public ProfileService(
        IProfileClient profileClient,
        IErrorMapperService errorMapperService,
        ILogger<ProfileService> logger)
    {
        this.profileClient = profileClient;
        this.errorMapperService = errorMapperService;
        this.logger = logger;
    }

    public async Task<ApiResponseBase<ProfileInfoResponse>> GetProfileSettingAsync()
    {
        // The result is created before the try block so the catch block can still fill in and
        // return the same object when the client call throws.
        var result = new ApiResponseBase<ProfileInfoResponse>();
        try
        {
            var response = await profileClient.ProfileGetAsync();

            if (response.Success)
            {
                result.Success = true;

                ProfileBusinessInfoDto? businessInfo = null;
                // Business info is optional: it becomes a ProfileBusinessInfoDto only when the
                // response carries it, otherwise BusinessInfo stays null.
                if (response.Data?.BusinessInfo is not null)
                {
                    var businessinfo = response.Data.BusinessInfo;
                    businessInfo = new ProfileBusinessInfoDto(businessinfo.Id,
                                                                businessinfo.Name,
                                                                businessinfo.ExtensionRange,
                                                                businessinfo.Subdomain);
                }

                // Each field is null-checked even on success, so a successful response with no
                // Data yields a profile whose string fields are all empty; CountryIso2 has no
                // fallback and stays null, and KycStatus is turned into text with ToString.
                result.Data = new ProfileInfoResponse
                {
                    Gpn = response.Data?.Gpn ?? string.Empty,
                    FirstName = response.Data?.FirstName ?? string.Empty,
                    LastName = response.Data?.LastName ?? string.Empty,
                    Email = response.Data?.Email ?? string.Empty,
                    Phone = response.Data?.Phone ?? string.Empty,
                    Country = response.Data?.Country ?? string.Empty,
                    CountryIso2 = response.Data?.CountryIso2,
                    KycStatus = response.Data?.KycStatus?.ToString() ?? string.Empty,
                    BusinessInfo = businessInfo
                };
            }
            else
            {
                // Only Error is set on this path; the mapper awaits asynchronously and converts
                // the client's error payload into the account-layer error.
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            // Logs after SetExceptionResult so the entry includes the error that call placed on
            // the result; the method name is a hand-written literal and must be kept in step with
            // any rename.
            logger.LogServiceException(ex, result.Error, "GetProfileSettingAsync");
        }
        return result;
    }

    public async Task<ApiResponseBase<object>> UpdateNotificationTokenAsync(string? notificationToken = null, string? appleVoipNotificationToken = null)
    {
        var result = new ApiResponseBase<object>();
        try
        {
            // Either token may be null and both are forwarded as given; nothing here validates
            // them.
            var updateNotificationTokenResponse = await profileClient.UpdateNotificationTokenAsync(new UpdateNotificationTokenRequest
            {
                NotificationToken = notificationToken,
                AppleVoipNotificationToken = appleVoipNotificationToken
            });
            if (updateNotificationTokenResponse.Success)
            {
                result.Success = true;
            }
            else
            {
                result.Error = await errorMapperService.Map(updateNotificationTokenResponse.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            logger.LogServiceException(ex, result.Error, "UpdateNotificationTokenAsync");
        }
        return result;
    }
    public async Task<ApiResponseBase<ProfileInfoResponse>> SetProfileSettingAsync(ProfileInfoRequest userinfo)
    {
        var result = new ApiResponseBase<ProfileInfoResponse>();
        try
        {
            // Only FirstName and LastName are sent, and on success the result carries just the
            // Success flag.
            var updateProfileResponse = await profileClient.ProfilePutAsync(new UpdateProfileRequest
            {
                FirstName = userinfo.FirstName,
                LastName = userinfo.LastName
            });
            if (updateProfileResponse.Success)
            {
                result.Success = true;
            }
            else
            {
                result.Error = await errorMapperService.Map(updateProfileResponse.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            logger.LogServiceException(ex, result.Error, "SetProfileSettingAsync");
        }
        return result;
    }
}
