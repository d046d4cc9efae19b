#region Using Directives

using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents the interface for handling account-related operations.
/// </summary>
public interface IAccountsService
{
    /// <summary>
    ///     Creates a payment asynchronously using the provided payment request.
    /// </summary>
    /// <param name="request">The payment request.</param>
    /// <returns>A task representing the asynchronous operation returning an <see cref="ApiResponseBase{CreatePaymentResponse}"/>.</returns>
    Task<ApiResponseBase<CreatePaymentResponse>> CreatePaymentAsync(CreatePaymentRequest request);

    /// <summary>
    ///     Creates an order asynchronously for the specified amount.
    /// </summary>
    /// <param name="amount">The amount for the order.</param>
    /// <returns>A task representing the asynchronous operation returning an <see cref="ApiResponseBase{OrderIdentifierDto}"/>.</returns>
    Task<ApiResponseBase<OrderIdentifierDto>> CreateOrderAsync(decimal amount);
}
