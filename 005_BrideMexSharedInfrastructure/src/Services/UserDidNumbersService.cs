/*
 * Fetches the user's DID numbers and KYC status through the customer SDK client and converts the
 * SDK types into application DTOs wrapped in ApiResponseBase. When the response fails, its error
 * goes through the error mapper. When an exception is thrown, it is stored on the result and
 * logged, so callers check Success instead of catching.
 */
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;
using DidType = BrideMex.Account.Domain.Enums.DidType;
using KycType = BrideMex.Account.Domain.Enums.KycType;

namespace BrideMex.Shared.Infrastructure.Services;

public class UserDidNumbersService : IUserDidNumbersService
{
    private readonly IUserDidNumbersClient _userDidNumbersClient;
    private readonly IErrorMapperService _errorMapperService;
    private readonly ILogger<UserDidNumbersService> _logger;
    public UserDidNumbersService(IUserDidNumbersClient userDidNumbersClient, IErrorMapperService errorMapperService,
        ILogger<UserDidNumbersService> logger)
    {
        _userDidNumbersClient = userDidNumbersClient;
        _errorMapperService = errorMapperService;
        _logger = logger;
    }

    public async Task<ApiResponseBase<UserDidNumberResultDto>> GetUserDidNumbersAsync()
    {
        var result = new ApiResponseBase<UserDidNumberResultDto>();
        try
        {
            var request = new GetUserDidNumbersRequest();

            var response = await _userDidNumbersClient.UserDidNumbersAsync(request);
            // Success needs a non-null response, a true Success flag and non-null Data. Any other
            // case falls through to the error mapping below.
            if (response != null && response.Success && response.Data != null)
            {
                result.Success = true;
                // Any SDK value outside the four listed cases maps to Pending.
                result.Data.KycStatus = response.Data.KycStatus switch
                {
                    KycStatus.Pending => KycType.Pending,
                    KycStatus.Approved => KycType.Approved,
                    KycStatus.Declined => KycType.Declined,
                    KycStatus.ApprovedWithAutomaticActivation => KycType.ApprovedWithAutomaticActivation,
                    _ => KycType.Pending
                };
                foreach (var number in response.Data.Items)
                {
                    result.Data.Items.Add(new UserDidNumberItemDto
                    {
                        Number = number.Number,
                        Description = number.Description,
                        Type = number.Type == ClientSdk.Customer.V1.DidType.WithOutSerialNumber
                            ? DidType.WithOutSerialNumber
                            : DidType.WithSerialNumber,
                        IsActive = number.IsActive
                    });
                }

                return result;
            }

            // Reached when the success condition fails; the SDK error is converted into the
            // application's error model.
            result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception e)
        {
            // Runs before the log call, so the log call receives result.Error as it stands after
            // SetExceptionResult.
            result.SetExceptionResult(e);
            _logger.LogServiceException(e, result.Error, nameof(GetUserDidNumbersAsync));
        }


        return result;
    }
}
