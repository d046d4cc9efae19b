/*
 * Fakes the business ordering service on top of BusinessOrdersFakeData. Plans are read from it,
 * and placing an order prices the chosen plan and records the order there.
 */
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Services.Business;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.FakeInfrastructure.FakeData.Business;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices.Business;

public partial class FakeBusinessOrdersService : IBusinessOrdersService
{
    /// <summary>
    /// The originalCurrency flag is not read, so the same plans come back whatever it holds.
    /// </summary>
    public async Task<ApiResponseBase<IEnumerable<SubscriptionPlanDto>>> GetSubscriptionPlansAsync(bool? originalCurrency)
    {
        var plans = BusinessOrdersFakeData.GetSubscriptionPlans();
        
        return await Task.FromResult(new ApiResponseBase<IEnumerable<SubscriptionPlanDto>>
        {
            Success = true,
            Data = plans
        });
    }

    /// <summary>
    /// Every order gets its own id, kept with the chosen plan's price for the users asked for.
    /// </summary>
    public async Task<ApiResponseBase<OrderIdentifierDto>> AddBusinessOrdersAsync(CreateSubscriptionOrderRequest request)
    {
        // The reply comes no sooner than half a second after the call.
        await Task.Delay(500);
        // The total is the plan's price times UserCount, so a price of 10 for 3 users gives 30.
        // First throws InvalidOperationException when no plan has the requested PlanId, and
        // Price.Value throws when that plan has no price.
        return new ApiResponseBase<OrderIdentifierDto>
        {
            Success = true,
            Data = BusinessOrdersFakeData.AddOrder(OrderType.BusinessSubscription,
                BusinessOrdersFakeData.GetSubscriptionPlans().First(p => p.Id == request.PlanId).Price.Value * request.UserCount, request.UserCount)
        };
    }
}
