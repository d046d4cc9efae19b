/*
 * Wraps the customer SDK's linked-phone-number client so that each operation returns an
 * ApiResponseBase instead of letting a failure escape. Every method has the same shape. It builds
 * an SDK request, awaits the client, and copies the payload into account-layer models on success.
 * On failure it passes the SDK error through IErrorMapperService, and on an exception it records
 * the exception on the result and logs it under the method's name. The methods share only the
 * three injected dependencies and keep no state between calls, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Dto.Authentication;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.LinkedPhoneNumber;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Shared.Infrastructure.Services;

/// <summary>
/// Implements ILinkedPhoneNumbersService by delegating every call to ILinkedPhoneNumbersClient and
/// translating the SDK's success flag, payload and error into ApiResponseBase results.
/// </summary>
public class LinkedPhoneNumberService : ILinkedPhoneNumbersService
{
    private readonly ILinkedPhoneNumbersClient _linkedPhoneNumbersClient;
    private readonly IErrorMapperService _errorMapperService;
    private readonly ILogger<LinkedPhoneNumberService> _logger;

    public LinkedPhoneNumberService(ILinkedPhoneNumbersClient linkedPhoneNumbersClient,
        IErrorMapperService errorMapperService,
        ILogger<LinkedPhoneNumberService> logger)
    {
        _linkedPhoneNumbersClient = linkedPhoneNumbersClient;
        _errorMapperService = errorMapperService;
        _logger = logger;
    }

    public async Task<ApiResponseBase<PaginatedResponse<LinkedPhoneNumberModel>>> GetLinkedPhoneNumbersAsync()
    {
        // The result is created before the try block so that the catch block can record an
        // exception on it, and a result object is still returned on every path.
        var result = new ApiResponseBase<PaginatedResponse<LinkedPhoneNumberModel>>();

        try
        {
            // An empty GetLinkedPhoneNumberRequest is sent, so no filter or paging values are
            // passed from here.
            var response = await _linkedPhoneNumbersClient.LinkedPhoneNumbersGetAsync(new GetLinkedPhoneNumberRequest());
            if (response.Success)
            {
                result.Success = true;
                // The list is created even when the client returns no items, so a successful call
                // with nothing linked yields Success true and an empty Items list rather than
                // null.
                result.Data = new PaginatedResponse<LinkedPhoneNumberModel>
                {
                    Items = new List<LinkedPhoneNumberModel>()
                };

                if (response.Data.Items.Count > 0)
                {
                    // ctr gives each number a 1-based position in the order the client returned
                    // them: three items get Order 1, 2 and 3.
                    var ctr = 0;
                    foreach (var linkedPhoneNumber in response.Data.Items)
                    {
                        result.Data.Items.Add(new LinkedPhoneNumberModel(){
                            Id = linkedPhoneNumber.Id,
                            Number = linkedPhoneNumber.Number,
                            Order = ++ctr,
                            IsPrimary = false
                        });
                    }

                    // Order rises with enumeration, so sorting by it keeps the client's sequence
                    // and the entry with Order 1 stays first.
                    result.Data.Items = result.Data.Items.OrderBy(x => x.Order).ToList();
                    // Index 0 exists here because this branch runs only when the client returned
                    // at least one item; that first entry becomes primary and every other entry
                    // keeps IsPrimary false.
                    result.Data.Items[0].IsPrimary = true;
                }
            }
            else result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception ex)
        {
            // SetExceptionResult runs before logging, so the log call receives result.Error as it
            // stands after the exception has been recorded.
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error, methodName: nameof(GetLinkedPhoneNumbersAsync));
        }

        return result;
    }

    public async Task<ApiResponseBase<OtpResponse>> VerifyOtpAsync(string otp)
    {
        var result = new ApiResponseBase<OtpResponse>() ;
        try
        {
            string jsonResponse = null;
            var response = await _linkedPhoneNumbersClient.VerifyOtpAsync(new AddNewLinkedPhoneNumberRequest{Code = otp});
            if (response.Success)
            {
                result.Success = true;
                // The client returns the payload as a raw JSON string, which is deserialized here
                // instead of being mapped field by field.
                jsonResponse = response.Data;
                // A null or empty payload leaves result.Data unset while Success stays true.
                if (!string.IsNullOrEmpty(jsonResponse))
                {
                    var otpResponse = JsonSerializer.Deserialize<OtpResponse>(jsonResponse);
                    // Deserialize returns null for a JSON null literal, and an empty OtpResponse
                    // is used in that case; malformed JSON throws and is handled by the catch
                    // block.
                    result.Data = otpResponse ?? new OtpResponse();
                }
            }
            else result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error, methodName: nameof(VerifyOtpAsync));
        }

        return result;
    }
    
    public async Task<ApiResponseBase<OtpResultDto>> RequestOtpAsync(string phoneNumber)
    {
        var result = new ApiResponseBase<OtpResultDto>() ;
        try
        {
            var response = await _linkedPhoneNumbersClient.RequestOtpAsync(new RequestPhoneOtpInputModel{PhoneNumber = phoneNumber});
            if (response.Success)
            {
                result.Success = true;
                // The SDK's rate limit is copied field by field, so the returned DTO carries the
                // account layer's RateLimit type instead of the SDK model.
                var rateLimit = new Account.Application.Common.Options.RateLimit
                {
                    Period = response.Data.RateLimit.Period,
                    Count = response.Data.RateLimit.Count,
                    MinimumInterval = response.Data.RateLimit.MinimumInterval
                };
                result.Data = new OtpResultDto
                {
                    RequestsCount = response.Data.RequestsCount,
                    CreatedAt = response.Data.CreatedAt,
                    Ttl = response.Data.Ttl,
                    RateLimit = rateLimit
                };
            }
            else result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error, methodName: nameof(RequestOtpAsync));
        }

        return result;
    }
    
    public async Task<ApiResponseBase<DeleteLinkedPhoneNumberResponse>> DeleteLinkedPhoneNumberAsync(long id)
    {
        var result = new ApiResponseBase<DeleteLinkedPhoneNumberResponse>();
        try
        {
            // The id is passed straight through, and no payload is read back, so success returns
            // an empty DeleteLinkedPhoneNumberResponse.
            var response = await _linkedPhoneNumbersClient.LinkedPhoneNumbersDeleteAsync(id);
            if (response.Success)
            {
                result.Success = true;
                result.Data = new DeleteLinkedPhoneNumberResponse();
            }
            else result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error, methodName: nameof(DeleteLinkedPhoneNumberAsync));
        }

        return result;
    }
    
    public async Task<ApiResponseBase<ReorderLinkedPhoneNumbersResponse>> ReorderLinkedPhoneNumbersAsync(UpdatePhoneNumberRequest request)
    {
        var result = new ApiResponseBase<ReorderLinkedPhoneNumbersResponse>();
        try
        {
            var reorderRequest = new OrderLinkedPhoneNumberRequest
            {
                Ids = new List<long>()
            };
            // Only each entry's Id is forwarded, in the sequence of request.Orders, so a number's
            // position in this list is what carries the new order.
            foreach (var order in request.Orders) reorderRequest.Ids.Add(order.Id);

            var response = await _linkedPhoneNumbersClient.ReorderAsync(reorderRequest);
            if (response.Success)
            {
                result.Success = true;
                result.Data = new ReorderLinkedPhoneNumbersResponse();
            }
            else result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error, methodName: nameof(ReorderLinkedPhoneNumbersAsync));
        }

        return result;
    }
}
