/*
 * Builds an order price summary after a half-second delay by looking up each requested order's
 * price and quantity in BusinessOrdersFakeData.
 */
using BrideMex.Account.Application.Dto.Orders;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.FakeInfrastructure.FakeData.Business;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakeOrdersService : IOrdersService
{
    /// <summary>
    /// Each order is priced as it was created, in USD at rate 1, with no tax or discount.
    /// </summary>
    public async Task<ApiResponseBase<OrdersPriceSummaryResultDto>> PriceSummary(OrdersPriceSummaryRequest request)
    {
        await Task.Delay(500);
        var items = request.Orders.Select(o =>
        {
            // The looked-up price is used as the line total as it is; the quantity is reported but
            // not multiplied in.
            var (price, quantity) = BusinessOrdersFakeData.GetOrder(o.Id);
            return new OrderPriceSummaryDto
            {
                OrderId = o.Id, OrderType = o.Type, Subtotal = price, TotalPrice = price, Quantity = quantity
            };
        }).ToList();

        // Totals are plain sums of the lines: orders priced 10 and 15 give a Subtotal and
        // TotalPrice of 25, and an empty Orders list gives zero totals and no items.
        return new ApiResponseBase<OrdersPriceSummaryResultDto>
        {
            Success = true,
            Data = new OrdersPriceSummaryResultDto
            {
                Currency = "USD",
                UserCurrency = "USD",
                ExchangeRate = 1,
                Subtotal = items.Sum(x => x.Subtotal),
                TotalPrice = items.Sum(x => x.TotalPrice),
                Items = items
            }
        };
    }
}
