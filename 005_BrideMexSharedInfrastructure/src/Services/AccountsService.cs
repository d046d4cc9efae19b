/*
 * Wraps the customer SDK accounts client for top-up payments and orders, turning its responses
 * into ApiResponseBase results instead of letting exceptions escape. Each method builds an SDK
 * request, awaits the client, and on success copies selected fields into a domain response. On
 * failure it passes the SDK error through the error mapper. Any exception, from the client or the
 * mapper, is caught, stored on the result and logged.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Callback;
using BrideMex.Account.Application.Services;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;
using BrideMex.Account.Application.Dto.Business;
using OrderIdentifierDto = BrideMex.Account.Application.Dto.Business.OrderIdentifierDto;

namespace BrideMex.Shared.Infrastructure.Services;

public class AccountsService : IAccountsService
{
    /// <summary>
    /// Set once by the constructor; none are checked for null.
    /// </summary>
    IAccountsClient _accountsClient;
    IErrorMapperService _errorMapperService;
    ILogger<AccountsService> _logger;

    public AccountsService(IAccountsClient accountsClient, IErrorMapperService errorMapperService, ILogger<AccountsService> logger)
    {
        _accountsClient = accountsClient;
        _errorMapperService = errorMapperService;
        _logger = logger;
    }

    public async Task<ApiResponseBase<CreatePaymentResponse>> CreatePaymentAsync(CreatePaymentRequest request)
    {
        var result = new ApiResponseBase<CreatePaymentResponse>();

        try
        {
            // Only the payment method id and amount reach the SDK; a null PaymentMethod throws
            // here and ends in the catch below.
            var response = await _accountsClient.CreateTopupInvoiceAsync(new CreateTopupInvoiceRequest
            {
                PaymentMethodId = request.PaymentMethod.PaymentMethodId,
                Amount = request.Amount
            });

            if (response.Success)
            {
                result.Success = true;
                // The ! assumes Data is present whenever Success is true; a null Data throws
                // NullReferenceException, which the catch turns into a failed result.
                result.Data = new CreatePaymentResponse
                {
                    CheckoutUrl = response.Data!.CheckoutUrl
                };
            }
            else
                result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            // Runs after SetExceptionResult so the logged error is the one just placed on result.
            _logger.LogServiceException(ex, result.Error, nameof(CreatePaymentAsync));
        }

        return result;
    }

    public async Task<ApiResponseBase<OrderIdentifierDto>> CreateOrderAsync(decimal amount)
    {
        var result = new ApiResponseBase<OrderIdentifierDto>();

        try
        {
            var response = await _accountsClient.CreateTopupOrderAsync(new CreateTopupOrderRequest()
            {
                Amount = amount
            });

            if (response.Success)
            {
                result.Success = true;
                // The Type cast converts by underlying value, so the SDK order type and the domain
                // OrderType must keep matching numeric values.
                result.Data = new OrderIdentifierDto
                {
                    Id = response.Data!.Id,
                    Type = (Account.Domain.Enums.OrderType)response.Data.Type
                };
            }
            else
                result.Error = await _errorMapperService.Map(response.Error);
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error, nameof(CreateOrderAsync));
        }

        return result;
    }
}
