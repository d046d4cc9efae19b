/*
 * Declares business ordering: listing subscription plans, with an optional original-currency flag,
 * and placing a subscription order that returns an order identifier.
 */
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Account.Application.Services.Business;

public interface IBusinessOrdersService
{
    public Task<ApiResponseBase<IEnumerable<SubscriptionPlanDto>>> GetSubscriptionPlansAsync(bool? originalCurrency);
    Task<ApiResponseBase<OrderIdentifierDto>> AddBusinessOrdersAsync(CreateSubscriptionOrderRequest request);
}
