#region Using Directives

using BrideMex.Account.Application.Dto.Invoices;
using BrideMex.Account.Domain.Models.ApiResponseModels;
#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing invoices.
/// </summary>
public interface IInvoicesService
{
    /// <summary>
    ///     Sends a request to create an invoice.
    /// </summary>
    /// <param name="request">The request object containing the invoice details.</param>
    /// <returns>A task representing the asynchronous operation that returns an API response containing the created invoice details.</returns>    
    Task<ApiResponseBase<CreateInvoiceDto>> CreateInvoice(CreateInvoiceRequest request);
}
