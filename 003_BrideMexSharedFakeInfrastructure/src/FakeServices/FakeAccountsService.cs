using BrideMex.Account.Application.Dto.Account;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices
{
    /// <summary>
    /// Canned top-up and payment answers; every call succeeds after a one-second delay, whatever
    /// the request holds.
    /// </summary>
    public class FakeAccountsService : IAccountsService
    {
        /// <summary>
        /// The checkout URL is a relative path, so a caller that redirects to it stays inside the
        /// app.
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
        /// Both order overloads return the same fixed Guid, so repeated orders cannot be told apart
        /// by id.
        /// </summary>
        public async Task<ApiResponseBase<OrderIdentifierDto>> CreateOrderAsync(CreateTopupOrderRequest request)
        {
            await Task.Delay(1000);
            return new ApiResponseBase<OrderIdentifierDto>
            {
                Success = true,
                Data = new OrderIdentifierDto { Id = new Guid("3fa85f64-5717-4562-b3fc-2c963f66afa6"), Type = OrderType.Topup }
            };
        }

        public async Task<ApiResponseBase<OrderIdentifierDto>> CreateOrderAsync(decimal amount)
        {
            await Task.Delay(1000);
            return new ApiResponseBase<OrderIdentifierDto>
            {
                Success = true,
                Data = new OrderIdentifierDto { Id = new Guid("3fa85f64-5717-4562-b3fc-2c963f66afa6"), Type = OrderType.Topup }
            };
        }
    }
}
