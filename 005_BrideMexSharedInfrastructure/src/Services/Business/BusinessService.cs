/*
 * Adapts the businesses client for the application layer: checking subdomain availability, listing
 * businesses, creating one and updating one. Each method builds an empty ApiResponseBase and makes
 * one client call. On success it sets Success and copies the payload into application DTOs; on an
 * unsuccessful response it fills Error from the error mapper. Exceptions inside the try are stored
 * on the result and logged with the method name. The class keeps no state beyond its injected
 * dependencies.
 */
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Services.Business;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Shared.Infrastructure.Services.Business;

public class BusinessService(IBusinessesClient businessesClient,
    IErrorMapperService errorMapperService,
    ILogger<BusinessService> logger) : IBusinessService
{
    public async Task<ApiResponseBase<bool>> IsAvailableSubdomainAsync(string subdomain)
    {
        var result = new ApiResponseBase<bool>();

        try
        {
            // The subdomain goes to the client unchanged. The bool placed in Data is the client's
            // answer and is set only on the success branch.
            var response = await businessesClient.IsAvailableSubdomainAsync(subdomain);

            if (response.Success)
            {
                result.Success = true;
                result.Data = response.Data;
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            // Error is read after SetExceptionResult, so the log carries what that call recorded.
            result.SetExceptionResult(ex);
            logger.LogServiceException(ex, result.Error, nameof(IsAvailableSubdomainAsync));
        }

        return result;
    }

    public async Task<ApiResponseBase<IEnumerable<BusinessInfoDto>>> GetBusinessesAsync()
    {
        var result = new ApiResponseBase<IEnumerable<BusinessInfoDto>>();
        try
        {
            var response = await businessesClient.BusinessesGetAsync();

            if (response.Success)
            {
                result.Success = true;
                // The mapping is deferred until Data is enumerated. Country is cast by numeric
                // value into the domain CountryIso2 enum. OwnerExtension is converted from the
                // client's int to uint, the reverse of the int cast used when creating or updating
                // a business.
                result.Data = response.Data.Items.Select(x => new BusinessInfoDto()
                {
                    Id = x.Id,
                    Name = x.Name,
                    RegistrationNumber = x.RegistrationNumber,
                    TaxIdentifier = x.TaxIdentifier,
                    Country = (Account.Domain.Enums.CountryIso2)x.Country,
                    Subdomain = x.Subdomain,
                    ExtensionRange = x.ExtensionRange,
                    OwnerExtension = (uint)x.OwnerExtension
                });
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            logger.LogServiceException(ex, result.Error, nameof(GetBusinessesAsync));
        }

        return result;
    }

    public async Task<ApiResponseBase<BusinessResultDto>> AddBusinessAsync(CreateBusinessRequest newBusiness)
    {
        var result = new ApiResponseBase<BusinessResultDto>();

        try
        {
            // Country is assigned without a cast, so the request's Country converts implicitly to
            // the client model's type. OwnerExtension is the only field needing an explicit
            // numeric conversion.
            var response = await businessesClient.BusinessesPostAsync(new CreateBsBusinessRequest()
            {
                Name = newBusiness.Name,
                RegistrationNumber = newBusiness.RegistrationNumber,
                TaxIdentifier = newBusiness.TaxIdentifier,
                Country = newBusiness.Country,
                Subdomain = newBusiness.Subdomain,
                ExtensionRange = newBusiness.ExtensionRange,
                OwnerExtension = (int)newBusiness.OwnerExtension
            });

            if (response.Success)
            {
                result.Success = true;
                // Only the new business id, the free subscription id and the free user count are
                // taken from the response.
                result.Data = new BusinessResultDto()
                {
                    BusinessId = response.Data.BusinessId,
                    FreeSubscriptionId = response.Data.FreeSubscriptionId,
                    FreeUserCount = response.Data.FreeUserCount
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
            logger.LogServiceException(ex, result.Error, nameof(AddBusinessAsync));
        }

        return result;
    }

    /// <summary>
    /// Data is never set, even on success. Callers can only learn from Success and Error whether
    /// the update went through.
    /// </summary>
    public async Task<ApiResponseBase<object>> UpdateBusinessAsync(Guid businessId, UpdateBusinessRequest business)
    {
        var result = new ApiResponseBase<object>();

        try
        {
            // businessId is passed as its own argument, apart from the body fields, which mirror
            // those sent by AddBusinessAsync.
            var response = await businessesClient.BusinessesPutAsync(businessId, new ModifyBsBusinessRequest()
            {
                Name = business.Name,
                RegistrationNumber = business.RegistrationNumber,
                TaxIdentifier = business.TaxIdentifier,
                Country = business.Country,
                Subdomain = business.Subdomain,
                ExtensionRange = business.ExtensionRange,
                OwnerExtension = (int)business.OwnerExtension
            });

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
            logger.LogServiceException(ex, result.Error, nameof(UpdateBusinessAsync));
        }

        return result;
    }
}
