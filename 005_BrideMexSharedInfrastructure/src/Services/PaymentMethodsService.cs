/*
 * Fetches payment methods from a client SDK and converts them into the account domain's paginated
 * PaymentMethod list, wrapped in an ApiResponseBase. When the client call succeeds, each item is
 * copied field by field, and MapPaymentMethodAmounts parses its string amounts into longs. When it
 * fails, the client error goes through IErrorMapperService. Any exception, including a failed
 * parse, is recorded on the response and logged rather than rethrown.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Payment;
using BrideMex.Shared.Infrastructure.Extensions;
using Microsoft.Extensions.Logging;
using BrideMex.ClientSdk.Customer.V1;
using PaymentMethod = BrideMex.Account.Domain.Models.Payment.PaymentMethod;

namespace BrideMex.Shared.Infrastructure.Services;

public class PaymentMethodsService : IPaymentMethodsService
{
    private readonly IPaymentMethodsClient _paymentMethodsClient;
    private readonly IErrorMapperService _errorMapperService;
    private readonly ILogger<PaymentMethodsService> _logger;

    public PaymentMethodsService(IPaymentMethodsClient paymentMethodsClient, IErrorMapperService errorMapperService, ILogger<PaymentMethodsService> logger)
    {
        _paymentMethodsClient = paymentMethodsClient;
        _errorMapperService = errorMapperService;
        _logger = logger;
    }
    /// <summary>
    /// Builds only Items on the returned page and sets no TotalCount, so callers get the item list
    /// alone.
    /// </summary>
    public async Task<ApiResponseBase<PaginatedResponse<PaymentMethod>>> GetPaymentMethodsAsync()
    {
        var response = new ApiResponseBase<PaginatedResponse<PaymentMethod>>();
        try
        {
            var resultResponse = await _paymentMethodsClient.PaymentMethodsAsync();
            // A failed client call leaves Success unset here and carries only the mapped Error.
            if (resultResponse.Success)
            {
                response.Success = true;
                response.Data = new PaginatedResponse<PaymentMethod>
                {
                    Items = new()
                };
                foreach (var paymentMethod in resultResponse.Data.Items)
                {
                    var amounts = MapPaymentMethodAmounts(paymentMethod);
                        
                    response.Data.Items.Add(new PaymentMethod
                    {
                        PaymentMethodId = paymentMethod.Id,
                        DisplayTitle = paymentMethod.DisplayTitle,
                        Currency = paymentMethod.Currency,
                        MinAmount = paymentMethod.MinAmount,
                        MaxAmount = paymentMethod.MaxAmount,
                        Amounts = amounts,
                        Enabled = paymentMethod.Enabled,
                        Icon = paymentMethod.Icon ?? [],
                        Provider = paymentMethod.Provider,
                        Country = paymentMethod.Country,
                        CountryIcon = paymentMethod.CountryIcon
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

    /// <summary>
    /// Parses each amount string with long.Parse, so ["100", "250"] yields [100, 250]. A null,
    /// non-numeric or out-of-range entry throws, and that exception reaches the catch in
    /// GetPaymentMethodsAsync, which fails the whole list call instead of skipping one method.
    /// </summary>
    private static List<long> MapPaymentMethodAmounts(PaymentMethodDto paymentMethod)
    {
        var amounts = new List<long>();
            
        foreach (var i in paymentMethod.Amounts.ToList())
        {
            amounts.Add(long.Parse(i));
        }

        return amounts;
    }
}
