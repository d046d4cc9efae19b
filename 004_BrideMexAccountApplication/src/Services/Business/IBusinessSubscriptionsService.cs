/*
 * Declares a single query that returns a subscription list result and takes an optional business
 * Guid.
 */
using BrideMex.Account.Application.Dto.Business.BusinessSubscriptions;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Account.Application.Services.Business;

public interface IBusinessSubscriptionsService
{
    public Task<ApiResponseBase<SubscriptionListResultDto>> GetSubscriptions(Guid? businessId);
}
