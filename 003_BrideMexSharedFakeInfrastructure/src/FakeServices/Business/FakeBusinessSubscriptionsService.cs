/*
 * Fakes the business subscriptions service with a successful reply that holds an empty result.
 */
using BrideMex.Account.Application.Dto.Business.BusinessSubscriptions;
using BrideMex.Account.Application.Services.Business;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices.Business;

public class FakeBusinessSubscriptionsService : IBusinessSubscriptionsService
{
    /// <summary>
    /// The businessId is not read, so every business gets the same empty result.
    /// </summary>
    public Task<ApiResponseBase<SubscriptionListResultDto>> GetSubscriptions(Guid? businessId)
    {
        // The fake business has no subscriptions yet.
        return Task.FromResult(new ApiResponseBase<SubscriptionListResultDto> { Success = true, Data = new SubscriptionListResultDto() });
    }
}
