/*
 * Stands in for the accounts service: each call waits one second, then reports success without
 * calling anything remote. Payment creation hands back a fixed checkout URL. Both order-creation
 * overloads record a top-up order in BusinessOrdersFakeData and return the identifier it gives
 * back, so orders made here land in the same fake order store the cloud SIM service writes to.
 */
using BrideMex.Account.Application.Dto.Account;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.FakeInfrastructure.FakeData.Business;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices
{
    /// <summary>
    /// Top-up and payment answers; every call succeeds after a one-second delay.
    /// </summary>
    public class FakeAccountsService : IAccountsService
    {
        /// <summary>
        /// The request is ignored; the checkout URL is always the fixed string "dashboard".
        /// </summary>
        public async Task<ApiResponseBase<CreatePaymentResponse>> CreatePaymentAsync(CreatePaymentRequest request)
        {
            await Task.Delay(1000);
            return new ApiResponseBase<CreatePaymentResponse>
            {
                Success = true,
                Data = new CreatePaymentResponse { CheckoutUrl = "dashboard" }
            };
        }

        /// <summary>
        /// Each order gets its own id, kept with the amount asked for.
        /// </summary>
        public async Task<ApiResponseBase<OrderIdentifierDto>> CreateOrderAsync(CreateTopupOrderRequest request)
        {
            await Task.Delay(1000);
            return new ApiResponseBase<OrderIdentifierDto>
            {
                Success = true,
                Data = BusinessOrdersFakeData.AddOrder(OrderType.Topup, request.Amount, 1)
            };
        }

        /// <summary>
        /// Works like the request overload but takes the amount directly; the trailing 1 is the
        /// argument the cloud SIM service fills with its number of cards.
        /// </summary>
        public async Task<ApiResponseBase<OrderIdentifierDto>> CreateOrderAsync(decimal amount)
        {
            await Task.Delay(1000);
            return new ApiResponseBase<OrderIdentifierDto>
            {
                Success = true,
                Data = BusinessOrdersFakeData.AddOrder(OrderType.Topup, amount, 1)
            };
        }
    }
}
