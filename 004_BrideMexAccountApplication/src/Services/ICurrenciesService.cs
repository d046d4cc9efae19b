#region Using Directives

using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Currency;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing currencies.
/// </summary>
public interface ICurrenciesService
{
    /// <summary>
    ///     Retrieves the available currencies asynchronously.
    /// </summary>
    /// <returns>A task representing the asynchronous operation, with the result being an API response containing the available currencies.</returns>
    Task<ApiResponseBase<CurrencyList>> GetAvailableCurrencies();
}
