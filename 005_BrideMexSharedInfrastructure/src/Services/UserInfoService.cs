/*
 * Reads the current user's account information from the customer SDK's user-info client: balance,
 * SIP settings and contact service settings. Each reply is converted into an application model
 * inside ApiResponseBase. All three methods follow the same pattern: on success they copy the
 * fields, on failure they map the SDK error, and on an exception they record it on the result and
 * log it with the method name. Each method therefore returns a result instead of throwing.
 */
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Contact;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Account.Domain.Models.Sip;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Shared.Infrastructure.Services;

public class UserInfoService : IUserInfoService
{
    private readonly IUserInfoClient _userInfoClient;
    private readonly IErrorMapperService _errorMapperService;
    private readonly ILogger<UserInfoService> _logger;

    public UserInfoService(IUserInfoClient userInfoClient, IErrorMapperService errorMapperService, ILogger<UserInfoService> logger)
    {
        _userInfoClient = userInfoClient;
        _errorMapperService = errorMapperService;
        _logger = logger;
    }

    public async Task<ApiResponseBase<BalanceModel>> GetBalanceAsync()
    {
        // Data is created before the call, so the returned result holds a BalanceModel even when
        // the call fails or throws.
        var result = new ApiResponseBase<BalanceModel> { Data = new BalanceModel() };
        try
        {
            var response = await _userInfoClient.BalanceAsync();
            if (response.Success)
            {
                result.Success = true;
                // The SDK's currency Code becomes MoneyModel.Currency. The Base and User amounts
                // are copied separately, and ExchangeRate is passed through as received.
                result.Data.Base = new MoneyModel
                    { Currency = response.Data.Base.Code, Value = response.Data.Base.Value };
                result.Data.User = new MoneyModel
                    { Currency = response.Data.User.Code, Value = response.Data.User.Value };
                result.Data.ExchangeRate = response.Data.ExchangeRate;
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception e)
        {
            result.SetExceptionResult(e);
            _logger.LogServiceException(e, result.Error, nameof(GetBalanceAsync));
        }


        // Returned from every path: a filled-in result, a result with a mapped error, or a result
        // marked with the exception.
        return result;
    }

    public async Task<ApiResponseBase<SipSettingsModel>> GetUserSipSettingsAsync()
    {
        var result = new ApiResponseBase<SipSettingsModel>();
        try
        {
            var response = await _userInfoClient.SipSettingsAsync();
            // Unlike GetBalanceAsync, this method also requires Data to be non-null before it
            // counts as success; otherwise Data is not assigned here.
            if (response.Success && response.Data != null)
            {
                result.Success = true;
                // The SDK's Secret field becomes Password; all other fields keep their names.
                result.Data = new SipSettingsModel
                {
                    Host = response.Data.Host,
                    Port = response.Data.Port,
                    Codecs = response.Data.Codecs,
                    Username = response.Data.Username,
                    Password = response.Data.Secret,
                    WebSocketUrl = response.Data.WebSocketUrl,
                    Realm = response.Data.Realm,
                    CallbackHubUrl = response.Data.CallbackHubUrl,
                    CoreSwitchHost = response.Data.CoreSwitchHost
                };
                // Returning here skips the error mapping that follows.
                return result;
            }

            result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception e)
        {
            result.SetExceptionResult(e);
            _logger.LogServiceException(e, result.Error, nameof(GetUserSipSettingsAsync));
        }

        return result;
    }

    public async Task<ApiResponseBase<ContactSettings>> GetContactSettingsAsync()
    {
        var result = new ApiResponseBase<ContactSettings>();
        try
        {
            var response = await _userInfoClient.ContactServiceSettingsAsync();
            if (response.Success && response.Data != null)
            {
                result.Success = true;
                // SignalrHubAddress is exposed as HubAddress, next to BaseAddress.
                result.Data = new ContactSettings
                {
                    BaseAddress = response.Data.BaseAddress,
                    HubAddress = response.Data.SignalrHubAddress,
                };
                return result;
            }

            // Reached when Success is false or Data is null; the mapper converts the SDK error
            // into the application error model.
            result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception e)
        {
            result.SetExceptionResult(e);
            _logger.LogServiceException(e, result.Error, nameof(GetContactSettingsAsync));
        }

        return result;
    }
}
