/*
 * Fetches the signed-in user's web profile through IUserInfoClient and maps it into a
 * WebUserInfoModel wrapped in ApiResponseBase. A failed response becomes a mapped error. An
 * exception during the call or the mapping is logged and stored on the result instead of being
 * rethrown.
 */
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;
using BrideMex.Shared.Infrastructure.Services;

namespace BrideMex.Web.Infrastructure.Services;

public class WebUserInfoService(
    IUserInfoClient userInfoClient,
    IErrorMapperService errorMapperService,
    ILogger<WebUserInfoService> logger) : IWebUserInfoService
{
    public async Task<ApiResponseBase<WebUserInfoModel>> GetWebUserInfoAsync()
    {
        ApiResponseBase<WebUserInfoModel> result = new();

        try
        {
            Response<WebUserInfoResultDto, GetWebUserInfoErrorCodes> userInfoResponse = await userInfoClient.WebAsync();

            if (userInfoResponse.Success == false)
            {
                result.Error = await errorMapperService.Map(userInfoResponse.Error!);
                return result;
            }

            // The DID list is mapped before Success is set, so a mapping exception leaves Success
            // unset and goes to the catch.
            List<DidModel> didList = MapDidList(userInfoResponse);
            result.Success = true;
            result.Data = new WebUserInfoModel
            {
                Gpn = userInfoResponse.Data!.Gpn,
                DidList = didList,
                PrimaryNumber = userInfoResponse.Data.PrimaryNumber,
                IsOnline = userInfoResponse.Data.IsOnline,
                SipClient = MapSipClient(userInfoResponse)
            };
        }
        catch (Exception exception)
        {
            result.SetExceptionResult(exception);
            logger.LogServiceException(exception, result.Error!, nameof(GetWebUserInfoAsync));
        }

        return result;
    }

    private static SipClientModel MapSipClient(Response<WebUserInfoResultDto, GetWebUserInfoErrorCodes> userInfoResponse)
    {
        // Without PhoneStatus the method returns a default SipClientModel, and IsOnline is not
        // copied into it.
        if (userInfoResponse.Data!.PhoneStatus is not null)
        {
            return new SipClientModel
            {
                IsOnline = userInfoResponse.Data.IsOnline,
                Quality = userInfoResponse.Data.PhoneStatus.Quality,
                PhoneModel = userInfoResponse.Data.PhoneStatus.DeviceName,
                InternetServiceProvider = userInfoResponse.Data.PhoneStatus.InternetServiceProvider,
                SipClientLatencyMs = userInfoResponse.Data.PhoneStatus.SipClientLatencyMs,
                SipClientIpAddress = userInfoResponse.Data.PhoneStatus.SipClientIpAddress
            };
        }

        return new SipClientModel();
    }

    private static List<DidModel> MapDidList(
        Response<WebUserInfoResultDto, GetWebUserInfoErrorCodes> userInfoResponse)
    {
        List<DidModel> didModels = [];
        // DidList is dereferenced directly. A null list throws, and GetWebUserInfoAsync catches
        // the exception and returns it as an exception result.
        foreach (DidDetails did in userInfoResponse.Data!.DidList!)
        {
            didModels.Add(new DidModel
            {
                Number = did.Number,
                Type = did.Type.ToString(),
                Status = DirectNumberStatusType.Active
            });
        }

        return didModels;
    }
}
