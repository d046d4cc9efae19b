#region Using Directives

using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Domain.Models.ApiResponseModels;
#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing DID number orders.
/// </summary>
public interface IDidNumberOrdersService
{
    /// <summary>
    ///     Retrieves the DID numbers based on the specified filter asynchronously.
    /// </summary>
    /// <param name="filter">The filter criteria for retrieving the DID numbers.</param>
    /// <returns>An <see cref="ApiResponseBase{MetaResponse{DidNumbersResultDto}}"/> representing the result of the operation.</returns>
    Task<ApiResponseBase<MetaResponse<DidNumbersResultDto>>> GetDidNumbersAsync(DidNumbersRequestDto filter);

    /// <summary>
    ///     Retrieves the price details for a DID number asynchronously.
    /// </summary>
    /// <param name="request">The request containing the DID number price details.</param>
    /// <returns>An <see cref="ApiResponseBase{DidNumberPriceDetailsResultDto}"/> representing the result of the operation.</returns>
    Task<ApiResponseBase<DidNumberPriceDetailsResultDto>> GetDidNumberPriceDetailsAsync(
        DidNumberPriceDetailsRequestDto request);
    
    /// <summary>
    ///     Creates an invoice for a DID number asynchronously.
    /// </summary>
    /// <param name="request">The request containing the invoice details.</param>
    /// <returns>An <see cref="ApiResponseBase{CreateDidNumberInvoiceResultDto}"/> representing the result of the operation.</returns>
    Task<ApiResponseBase<CreateDidNumberInvoiceResultDto>> CreateInvoiceAsync(
        CreateDidNumberInvoiceRequestDto request);
    
    /// <summary>
    ///     Gets the information of a virtual number asynchronously.
    /// </summary>
    /// <returns>An <see cref="ApiResponseBase{GetDidInformationResultDto}"/> representing the result of the operation.</returns>
    Task<ApiResponseBase<GetDidInformationResultDto>> GetOptionsAsync();
   
    /// <summary>
    ///     Gets the list of available countries for DID numbers asynchronously.
    /// </summary>
    /// <returns>An <see cref="ApiResponseBase{List{string}}"/> representing the list of available countries.</returns>
    Task<ApiResponseBase<List<string>>> GetCountriesAsync();

    /// <summary>
    ///    Gets the list of available areas for a country asynchronously.
    /// </summary>
    /// <param name="countryIso2Code">The ISO 3166-1 alpha-2 code of the country.</param>
    /// <returns>An <see cref="ApiResponseBase{List{string}}"/> representing the list of available areas.</returns>
    Task<ApiResponseBase<List<string>>> GetAreasAsync(string countryIso2Code);

}
