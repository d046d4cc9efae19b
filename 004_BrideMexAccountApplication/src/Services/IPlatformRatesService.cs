#region Using Directives

using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Callback;
using BrideMex.Account.Domain.Models.CallRate;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing platform rates.
/// </summary>
public interface IPlatformRatesService
{
    /// <summary>
    ///     Asynchronously retrieves a list of call rates based on the provided filter.
    /// </summary>
    /// <param name="country">The country for which to retrieve the call rate list.</param>
    /// <param name="phoneNumber">The phone number for which to retrieve the call rate list.</param>
    /// <param name="currency">The currency for which to retrieve the call rate list.</param>
    /// <returns>A task representing the asynchronous operation, with the result containing the API response.</returns>
    Task<ApiResponseBase<List<CallRateModel>>> GetCallRateList(string country, string phoneNumber, string currency);
    
    /// <summary>
    ///     Asynchronously retrieves a list of call rates based on the provided phone numbers.
    /// </summary>
    /// <param name="phoneNumberList">List of phone Numbers.</param>
    /// <param name="currency">The currency for which to retrieve the call rate list.</param>
    /// <returns>A task representing the asynchronous operation, with the result containing the API response.</returns>
    Task<ApiResponseBase<List<CallRateModel>>> GetCallRateListByNumbers(List<string> phoneNumberList, string currency);
    
    
    /// <summary>
    ///     Retrieves the callback rate asynchronously.
    /// </summary>
    /// <returns>A task that represents the asynchronous operation. The task result contains the API response with the callback rate.</returns>    
    Task<ApiResponseBase<CallbackInfoResponse>> GetCallbackRateAsync(CallbackInfoRequest request);
    
}
