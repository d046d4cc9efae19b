#region Using Directives

using BrideMex.Account.Application.Dto.Orders;
using BrideMex.Account.Domain.Models.ApiResponseModels;
#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing orders.
/// </summary>
public interface IOrdersService
{
    /// <summary>
    ///     Retrieves the price summary for the specified request.
    /// </summary>
    /// <param name="request">The request to retrieve the price summary for.</param>
    /// <returns>The price summary for the specified request.</returns>    
    Task<ApiResponseBase<OrdersPriceSummaryResultDto>> PriceSummary(OrdersPriceSummaryRequest request);
}
