/*
 * Wraps the customer SDK's orders client to fetch a price summary for a set of orders in a
 * requested currency. The single method translates the account-layer request into the SDK request,
 * awaits the client and copies the reply into OrdersPriceSummaryResultDto. Client failures go
 * through IErrorMapperService, and exceptions are recorded on the result and logged, so the caller
 * always receives an ApiResponseBase.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrideMex.Account.Application.Dto.Orders;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;
using OrderPriceSummaryDto = BrideMex.Account.Application.Dto.Orders.OrderPriceSummaryDto;

namespace BrideMex.Shared.Infrastructure.Services;

public class OrdersService: IOrdersService
{
    private readonly IOrdersClient _ordersClient;
    private readonly IErrorMapperService _errorMapperService;
    private readonly ILogger<OrdersService> _logger;

    public OrdersService(IOrdersClient ordersClient
        , IErrorMapperService errorMapperService
        , ILogger<OrdersService> logger)
    {
        _ordersClient = ordersClient;
        _errorMapperService = errorMapperService;
        _logger = logger;
    }

    public async Task<ApiResponseBase<OrdersPriceSummaryResultDto>> PriceSummary(OrdersPriceSummaryRequest request)
    {
        var result = new ApiResponseBase<OrdersPriceSummaryResultDto>();
        try
        {
            // Order types are converted between the account and SDK enums by numeric cast in both
            // directions, so the two enums must keep the same underlying value for each order
            // type.
            var request1 = new GetOrdersPriceSummaryRequest
            {
                Orders = request.Orders.Select(x => new OrderIdentifierDto { Id = x.Id, Type = (OrderType)x.Type }).ToList(),
                Currency = request.Currency
            };
            var response = await _ordersClient.PriceSummaryAsync(request1);
            if (response.Success)
            {
                result.Success = true;
                // Each field falls back to a neutral default when Data or Items is null: a
                // successful reply with no Data yields empty currency strings, zero for every
                // amount including ExchangeRate, and an empty Items list.
                result.Data = new OrdersPriceSummaryResultDto
                {
                    Currency = response.Data?.Currency ?? string.Empty,
                    UserCurrency = response.Data?.UserCurrency ?? string.Empty,
                    ExchangeRate = response.Data?.ExchangeRate ?? 0,
                    Subtotal = response.Data?.Subtotal ?? 0,
                    Tax = response.Data?.Tax ?? 0,
                    TotalPrice = response.Data?.TotalPrice ?? 0,
                    Discount = response.Data?.Discount ?? 0,
                    Items = response.Data?.Items?.Select(x => new OrderPriceSummaryDto
                    {
                        OrderId = x.OrderId,
                        OrderType = (Account.Domain.Enums.OrderType)x.OrderType,
                        Subtotal = x.Subtotal,
                        Discount = x.Discount,
                        Tax = x.Tax,
                        TotalPrice = x.TotalPrice,
                        Quantity = x.Quantity
                    }).ToList() ?? new List<OrderPriceSummaryDto>()
                };
                
            }
            else
            {
                // On failure result.Data is left unset, and only the mapped error is returned.
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error, methodName: nameof(PriceSummary));
        }
        return result;
    }
}
