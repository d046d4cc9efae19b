using BrideMex.Account.Application.Dto.Invoices;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

/// <summary>
/// Implements IInvoicesService and declares no members of its own.
/// </summary>
public class FakeInvoicesService : IInvoicesService
{
    /// <summary>
    /// The checkout URL is the relative "dashboard", so paying leads back into the app.
    /// </summary>
    public async Task<ApiResponseBase<CreateInvoiceDto>> CreateInvoice(CreateInvoiceRequest request)
    {
        await Task.Delay(500);
        return new ApiResponseBase<CreateInvoiceDto> { Success = true, Data = new CreateInvoiceDto { CheckoutUrl = "dashboard" } };
    }
}
