/*
 * Serves payment methods from sample data instead of a remote call: the sample list becomes the
 * items of one paginated response marked successful, and no other paging fields are set.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Payment;
using BrideMex.Shared.FakeInfrastructure.FakeData;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakePaymentMethodsService:IPaymentMethodsService
{
    public async Task<ApiResponseBase<PaginatedResponse<PaymentMethod>>> GetPaymentMethodsAsync()
    {
        var result = new ApiResponseBase<PaginatedResponse<PaymentMethod>>()
        {
            Data = new PaginatedResponse<PaymentMethod>
            {
                Items = await PaymentMethodFakeData.GetPaymentMethods()
            },
            Success = true,
        };
        // The result is already built, so wrapping it in Task.FromResult and awaiting it returns
        // it at once.
        return await Task.FromResult(result);
    }
}
