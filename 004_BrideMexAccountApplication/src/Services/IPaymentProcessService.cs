#region Using Directives

using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.PurchaseHistory;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing payment processes.
/// </summary>
public interface IPaymentProcessService
{
    /* Public Methods ======================================================= */
    /// <summary>
    ///     Retrieves the purchase history filter asynchronously.
    /// </summary>
    /// <param name="request">The request to filter the purchase history.</param>
    /// <returns>
    ///     A task representing the asynchronous operation that returns an API response containing the filtered purchase
    ///     history.
    /// </returns>
    Task<ApiResponseBase<PaginatedResponse<PurchaseHistoryModel>>> GetPurchaseHistoryFilterAsync(
        PurchaseHistoryRequestFilter request);

    /// <summary>
    ///     Retrieves the purchase history details for a specific transaction ID.
    /// </summary>
    /// <param name="transactionId">The transaction ID.</param>
    /// <returns>A task representing the asynchronous operation, with the purchase history details as the result.</returns>    
    Task<ApiResponseBase<PurchaseHistoryDetailsModel>> GetPurchaseHistoryDetailsAsync(string transactionId);
}
