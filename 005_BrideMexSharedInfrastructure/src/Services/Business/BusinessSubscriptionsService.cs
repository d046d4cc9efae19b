/*
 * Reads a business's subscriptions through the subscriptions client and wraps them for the
 * application layer. It follows the same pattern as the other business services: one client call,
 * DTO mapping on success, and a mapped error otherwise. Exceptions are recorded on the result and
 * logged.
 */
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Dto.Business.BusinessSubscriptions;
using BrideMex.Account.Application.Services.Business;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Shared.Infrastructure.Services.Business;

public class BusinessSubscriptionsService(
    IBusinessSubscriptionsClient businessSubscriptionsClient,
    IErrorMapperService errorMapperService,
    ILogger<BusinessSubscriptionsService> logger)
    : IBusinessSubscriptionsService
{
    public async Task<ApiResponseBase<SubscriptionListResultDto>> GetSubscriptions(Guid? businessId)
    {
        var result = new ApiResponseBase<SubscriptionListResultDto>();

        try
        {
            // businessId may be null and is passed through as is; the client decides how null is
            // treated.
            var response = await businessSubscriptionsClient.SubscriptionsAsync(businessId);

            if (response.Success)
            {
                result.Success = true;
                // Items is a deferred projection. Each subscription's ids, user counts and start
                // and expiry times are copied when the caller enumerates Items, not here, so
                // errors in the mapping escape the catch below.
                result.Data = new SubscriptionListResultDto
                {
                    Items = response.Data.Items.Select(x => new SubscriptionDto()
                    {
                        Id = x.Id,
                        OriginalUserCount = x.OriginalUserCount,
                        AvailableUserCount = x.AvailableUserCount,
                        StartsAt = x.StartsAt,
                        ExpiresAt = x.ExpiresAt
                    })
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
            logger.LogServiceException(ex, result.Error, nameof(GetSubscriptions));
        }

        return result;
    }
}
