/*
 * Reads purchase history from a payment-process client and turns the client DTOs into domain
 * models inside ApiResponseBase. It covers both a filtered page of history and the details of a
 * single transaction. Both public methods follow the same shape: call the client, copy the data on
 * success, and pass the client error through IErrorMapperService on failure. On any exception they
 * record it on the response and log it instead of throwing. Money values go through the Map
 * extension, and nullable balances are mapped only when present.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.PurchaseHistory;
using BrideMex.Shared.Infrastructure.Extensions;
using BrideMex.Shared.Infrastructure.Mapper;
using Microsoft.Extensions.Logging;
using BrideMex.ClientSdk.Customer.V1;

namespace BrideMex.Shared.Infrastructure.Services;

public class PaymentProcessService : IPaymentProcessService
{
    private readonly IPaymentProcessClient _paymentProcessClient;
    private readonly IErrorMapperService _errorMapperService;
    private readonly ILogger<PaymentProcessService> _logger;

    public PaymentProcessService(IPaymentProcessClient paymentProcessClient,
        IErrorMapperService errorMapperService, ILogger<PaymentProcessService> logger)
    {
        _paymentProcessClient = paymentProcessClient;
        _errorMapperService = errorMapperService;
        _logger = logger;
    }

    /// <summary>
    /// Forwards the filter's dates, status, page size and page number to the client. It copies
    /// TotalCount so callers can page through results. The fourth client argument is always an
    /// empty list here.
    /// </summary>
    public async Task<ApiResponseBase<PaginatedResponse<PurchaseHistoryModel>>> GetPurchaseHistoryFilterAsync(
        PurchaseHistoryRequestFilter request)
    {
        var response = new ApiResponseBase<PaginatedResponse<PurchaseHistoryModel>>();
        try
        {
            var resultResponse = await _paymentProcessClient.GetPurchaseHistoryAsync(request.FromDate,
                request.ToDate,
                request.Status, new List<string>(), request.PageSize, request.PageNumber);
            if (resultResponse.Success)
            {
                response.Success = true;
                response.Data = new PaginatedResponse<PurchaseHistoryModel>
                {
                    Items = new(),
                    TotalCount = resultResponse.Data.TotalCount
                };
                foreach (var historyItem in resultResponse.Data.Items)
                {
                    response.Data.Items.Add(new PurchaseHistoryModel
                    {
                        Date = historyItem.Date.DateTime,
                        TransactionId = historyItem.TransactionId,
                        ExternalReference = historyItem.ExternalReference,
                        Status = historyItem.Status.ToString(),
                        Amount = historyItem.Amount.Map(),
                        LogoPath = historyItem.LogoPath ?? string.Empty,
                        BalanceBefore = historyItem.BalanceBefore?.Map(),
                        BalanceAfter = historyItem.BalanceAfter?.Map(),
                        PaymentMethod = historyItem.PaymentMethod ?? string.Empty
                    });
                }
            }
            else
            {
                response.Error = await _errorMapperService.Map(resultResponse.Error);
            }
        }
        catch (Exception e)
        {
            response.SetExceptionResult(e);
            _logger.LogServiceException(e, response.Error);
        }

        return response;
    }

    public async Task<ApiResponseBase<PurchaseHistoryDetailsModel>> GetPurchaseHistoryDetailsAsync(string transactionId)
    {
        var response = new ApiResponseBase<PurchaseHistoryDetailsModel>();
        try
        {
            var resultResponse = await _paymentProcessClient.DetailsAsync(transactionId);
            
            // A null client result returns the response exactly as constructed above, with no Data
            // or Error set by this method and nothing logged.
            if (resultResponse == null)
            {
                return response;
            }
            
            if (resultResponse.Success)
            {
                response.Success = true;
                response.Data = new()
                {
                    PaymentStatusName = MapPaymentMethodStatus(resultResponse.Data.PaymentStatusName),
                    PaymentMethodName = resultResponse.Data.PaymentMethodName,
                    BalanceBefore = resultResponse.Data.BalanceBefore?.Map(),
                    BalanceAfter = resultResponse.Data.BalanceAfter?.Map(),
                    Amount = resultResponse.Data.Amount.Map(),
                    TrxKey = resultResponse.Data.TrxKey,
                    ReferenceId = resultResponse.Data.ReferenceId
                };
            }
            else
            {
                response.Error = await _errorMapperService.Map(resultResponse.Error);
            }
        }
        catch (Exception ex)
        {
            response.SetExceptionResult(ex);
            _logger.LogServiceException(ex, response.Error);
        }

        return response;
    }

    /// <summary>
    /// Only Succeeded and Failed have direct counterparts; any other client status value becomes
    /// PaymentStatusType.Unknown.
    /// </summary>
    private PaymentStatusType MapPaymentMethodStatus(PaymentStatus paymentResultDto) => paymentResultDto switch
    {
        PaymentStatus.Succeeded => PaymentStatusType.Succeeded,
        PaymentStatus.Failed => PaymentStatusType.Failed,
        _ => PaymentStatusType.Unknown,
    };
}
