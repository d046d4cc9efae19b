/*
 * Wraps the SDK callback client to start and cancel phone callbacks, returning ApiResponseBase
 * results that start with Success false and become true only when the client reports success.
 * Client failures become result errors through the error mapper. Exceptions are caught, stored on
 * the result and logged with the calling method's name, so callers check Success rather than
 * catch.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Callback;
using BrideMex.Account.Application.Services;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Shared.Infrastructure.Services;

public class CallbackService : ICallbackService
{
    IErrorMapperService _errorMapperService;
    ICallbackClient _callbackClient;
    ILogger<CallbackService> _logger;

    public CallbackService(IErrorMapperService errorMapperService, ICallbackClient callbackClient
        , ILogger<CallbackService> logger)
    {
        _errorMapperService = errorMapperService;
        _callbackClient = callbackClient;
        _logger = logger;
    }

    public async Task<ApiResponseBase<CallbackResponse>> InitCallbackAsync(CallbackRequest request)
    {
        var result = new ApiResponseBase<CallbackResponse>() { Success = false };

        try
        {
            // FirstCallbackLeg is sent as Initiator and DestinationNumber as Receiver; nothing is
            // validated here before the call.
            var response = await _callbackClient.InitiateAsync(new InitiateCallbackRequest
            {
                Initiator = request.FirstCallbackLeg,
                Receiver = request.DestinationNumber
            });

            if (response.Success)
            {
                result.Success = true;
                // Only CallbackId is copied; this relies on Data being present on success, and a
                // null Data throws into the catch below.
                result.Data = new CallbackResponse
                {
                    CallbackId = response.Data!.CallbackId
                };
            }
            else
                result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error, nameof(InitCallbackAsync));
        }

        return result;
    }

    public async Task<ApiResponseBase<CancelCallbackResponse>> CancelCallbackAsync(long callbackId)
    {
        var result = new ApiResponseBase<CancelCallbackResponse>() { Success = false };

        try
        {
            var response = await _callbackClient.CancelAsync(callbackId);
            if (response.Success)
            {
                result.Success = true;
                // A successful cancel carries an empty response object, so callers learn the
                // outcome from Success, not from fields in Data.
                result.Data = new CancelCallbackResponse();
            }
            else
                result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception ex)
        {
            // Logging follows SetExceptionResult because it logs result.Error as set by that call.
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error, nameof(CancelCallbackAsync));
        }

        return result;
    }

    public Task<ApiResponseBase<PhoneBookResponse>> GetUserPhoneBookAsync()
    {
        var result = new ApiResponseBase<PhoneBookResponse>() { Success = false };
            return Task.FromResult(result);
    }
}
