/*
 * Fetches the available currencies from the currencies client and returns them in the account
 * layer's response envelope. Failures go through the error mapper, and an exception is recorded on
 * the result and logged.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Currency;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;
using Microsoft.Extensions.Logging;

namespace BrideMex.Shared.Infrastructure.Services;

public class CurrenciesService(
    ICurrenciesClient currenciesClient,
    IErrorMapperService errorMapperService,
    ILogger<CurrenciesService> logger) : ICurrenciesService
{
    public async Task<ApiResponseBase<CurrencyList>> GetAvailableCurrencies()
    {
        var result = new ApiResponseBase<CurrencyList>();
        try
        {
            var response = await currenciesClient.CurrenciesAsync();
            if (response.Success)
            {
                result.Success = true;
                // Writes straight onto result.Data, so ApiResponseBase must already provide a
                // CurrencyList instance. BaseCurrency is copied as is.
                result.Data.BaseCurrency = response.Data.BaseCurrency;
                // Each currency keeps its Id, code, name, symbol and rate unchanged, and an empty
                // list from the client gives an empty Items list.
                result.Data.Items = response.Data.Items.Select(x => new CurrencyModel
                {
                    Id = x.Id,
                    Code = x.Code,
                    Name = x.Name,
                    Symbol = x.Symbol,
                    Rate = x.Rate
                }).ToList();
            }
            else
            {
                result.Error = await errorMapperService.Map(response.Error);
            }
        }
        catch (Exception exception)
        {
            result.SetExceptionResult(exception);
            logger.LogServiceException(exception, result.Error, nameof(GetAvailableCurrencies));
        }

        return result;
    }
}
