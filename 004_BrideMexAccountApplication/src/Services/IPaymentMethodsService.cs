#region Using Directives

using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Payment;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing payment methods.
/// </summary>
public interface IPaymentMethodsService
{
    /// <summary>
    ///     Asynchronously retrieves the payment methods for the current user.
    /// </summary>
    /// <returns>A task representing the asynchronous operation, with the API response containing the payment methods.</returns>    
    Task<ApiResponseBase<PaginatedResponse<PaymentMethod>>> GetPaymentMethodsAsync();
}
