/*
 * Adapts the business-orders client for the application layer. Each method makes one client call
 * and, on a successful response, copies the client's data types into application DTOs. On an
 * unsuccessful response it fills Error through the error mapper. Exceptions raised inside the try
 * are stored on the result and logged with the method name, so callers get an ApiResponseBase back
 * for those failures.
 */
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Services.Business;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;
using MoneyDto = BrideMex.Account.Application.Dto.Business.MoneyDto;
using OrderIdentifierDto = BrideMex.Account.Application.Dto.Business.OrderIdentifierDto;

namespace BrideMex.Shared.Infrastructure.Services.Business;

public class BusinessOrdersService(IBusinessOrdersClient businessOrdersClient,
    IErrorMapperService errorMapperService,
    ILogger<BusinessOrdersService> logger) : IBusinessOrdersService
{
    /// <summary>
    /// originalCurrency is passed to the client unchanged, null included, and the client decides
    /// what it selects.
    /// </summary>
    public async Task<ApiResponseBase<IEnumerable<SubscriptionPlanDto>>> GetSubscriptionPlansAsync(bool? originalCurrency)
    {
        var result = new ApiResponseBase<IEnumerable<SubscriptionPlanDto>>();

        try
        {
            var response = await businessOrdersClient.SubscriptionPlansAsync(originalCurrency);

            if (response.Success)
            {
                result.Success = true;
                // Select is deferred, so each plan and its Price are mapped only when the caller
                // enumerates Data, after this method has returned. Errors in that projection are
                // therefore not caught by the catch below.
                result.Data = response.Data.Items.Select(x => new SubscriptionPlanDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    Price = new MoneyDto
                    {
                        Value = x.Price.Value,
                        Currency = x.Price.Currency
                    },
                    MonthCount = x.MonthCount,
                    Description = x.Description
                });
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            // SetExceptionResult runs before logging, so the log receives whatever Error that call
            // has set on the result.
            result.SetExceptionResult(ex);
            logger.LogServiceException(ex, result.Error, nameof(GetSubscriptionPlansAsync));
        }

        return result;
    }
    public async Task<ApiResponseBase<OrderIdentifierDto>> AddBusinessOrdersAsync(CreateSubscriptionOrderRequest request)
    {
        var result = new ApiResponseBase<OrderIdentifierDto>();

        try
        {
            // Request fields are copied one to one, except that UserIds is sent as BsUserIds.
            var response = await businessOrdersClient.BusinessOrdersAsync(new CreateBsSubscriptionOrderRequest
            {
                BusinessId = request.BusinessId,
                PlanId = request.PlanId,
                UserCount = request.UserCount,
                BsUserIds = request.UserIds,
            });

            if (response.Success)
            {
                result.Success = true;
                // The order type is cast by its numeric value, so the client's enum and the domain
                // OrderType enum must share the same underlying numbers.
                result.Data = new OrderIdentifierDto
                {
                    Id = response.Data.Id,
                    Type = (Account.Domain.Enums.OrderType)response.Data.Type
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
            logger.LogServiceException(ex, result.Error, nameof(AddBusinessOrdersAsync));
        }

        return result;
    }
}
