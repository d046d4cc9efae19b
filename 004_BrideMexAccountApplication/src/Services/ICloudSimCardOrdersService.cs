#region Using Directives

using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CloudSimCard;


#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing cloud SIM card orders.
/// </summary>
public interface ICloudSimCardOrdersService
{
    /// <summary>
    ///     Sends a request to order cloud SIM cards.
    /// </summary>
    /// <param name="simCards">The list of cloud SIM cards to order.</param>
    /// <returns>The response from the API.</returns>
    Task<ApiResponseBase<OrderIdentifierDto>> CloudsimCardOrders(List<CloudsimCardOrdersRequest> simCards);

    /// <summary>
    ///     Gets the carrier summary.
    /// </summary>
    /// <param name="originalCurrency">Indicates whether to use the original currency.</param>
    /// <returns>The carrier summary.</returns>
    Task<ApiResponseBase<MetaResponse<GetCarrierSummaryResult>>> GetCarrierSummaryAsync(bool originalCurrency);

    /// <summary>
    ///     Retrieves the cloud SIM cards based on the specified filter.
    /// </summary>
    /// <param name="filter">The filter to apply when retrieving the cloud SIM cards.</param>
    /// <returns>The result of the API call, containing the retrieved cloud SIM cards.</returns>
    Task<ApiResponseBase<MetaResponse<GetCloudSimCardsResult>>> GetCloudSimCardsAsync(
        GetCloudSimCardsRequest filter);

    /// <summary>
    ///     Retrieves the price details for a cloud SIM card.
    /// </summary>
    /// <param name="request">The request object containing the necessary information for calculating the price details.</param>
    /// <returns>The response containing the price details.</returns>
    Task<ApiResponseBase<GetCloudSimCardPriceDetailsResult>> GetPriceDetailsAsync(
        GetCloudSimCardPriceDetailsRequest request);

    /// <summary>
    ///     Sends a request to create an invoice.
    /// </summary>
    /// <param name="request">The request object containing the details of the invoice.</param>
    /// <returns>A task representing the asynchronous operation that returns an API response containing the result of the invoice creation.</returns>
    Task<ApiResponseBase<CreateCloudSimCardInvoiceResult>> CreateInvoiceAsync(CreateCloudSimCardInvoiceRequest request);
    
    /// <summary>
    /// Retrieves the shared SIM activation information as a single result. It takes no SIM card
    /// identifier, so the information is not tied to one card. Activating the shared port for a
    /// given card and asking for its estimated time of arrival are done through
    /// IUserCloudSimCardsService, which takes the card's Guid.
    /// </summary>
    Task<ApiResponseBase<GetSharedSimActivationInfoResult>> SharedOptionsAsync();
}
