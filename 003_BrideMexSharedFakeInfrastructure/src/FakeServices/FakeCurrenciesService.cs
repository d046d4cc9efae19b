/*
 * Returns a fixed, successful list of eight currencies after a half-second delay, in place of a
 * remote currency lookup. The list and the response are built anew on each call, so a caller that
 * changes them does not affect later calls. USD is named as the base currency and carries rate 1,
 * and the other rates are stated against it.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Currency;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakeCurrenciesService : ICurrenciesService
{
    public async Task<ApiResponseBase<CurrencyList>> GetAvailableCurrencies()
    {
        // Every call waits half a second before answering, as a remote call would.
        await Task.Delay(500);
        List<CurrencyModel> list = new()
        {
            new CurrencyModel()
            {
                // Ids are not consecutive (6, 22, 46 up to 140) and do not match list positions,
                // so an index into Items is not an Id.
                Id = 6,
                Code = "AUD",
                Name = "Australian Dollar (AUD)",
                Rate = 0.6412m,
                Symbol = "$"
            },
            new CurrencyModel()
            {
                Id = 22,
                Code = "CAD",
                Name = "Canadian Dollar (CAD)",
                Rate = 0.7407m,
                Symbol = "$"
            },
            new CurrencyModel()
            {
                Id = 46,
                Code = "EUR",
                Name = "Euro (EUR)",
                Rate = 1.0606m,
                Symbol = "€"
            },
            new CurrencyModel()
            {
                Id = 59,
                Code = "INR",
                Name = "Indian Rupee (INR)",
                Rate = 0.0120m,
                Symbol = "INR"
            },
            new CurrencyModel()
            {
                Id = 80,
                Code = "MYR",
                Name = "Malaysian Ringgit (MYR)",
                Rate = 0.2132m,
                Symbol = "RM"
            },
            new CurrencyModel()
            {
                Id = 106,
                Code = "PHP",
                Name = "Philippine Peso (PHP)",
                Rate = 0.0175m,
                Symbol = "Php"
            },
            new CurrencyModel()
            {
                Id = 139,
                Code = "USD",
                Name = "U.S. Dollar (USD)",
                Rate = 1,
                Symbol = "$"
            },
            new CurrencyModel()
            {
                Id = 140,
                Code = "AED",
                Name = "UAE Dirham (AED)",
                Rate = 0.2722m,
                Symbol = "AED"
            }
        };

        // Only Success and Data are set, so a caller that checks Success always takes its success
        // path here.
        ApiResponseBase<CurrencyList> response = new() { Success = true, 
            Data = new CurrencyList()
            {
                BaseCurrency = "USD",
                Items = list
            } };
        return response;
    }
}
