/*
 * Creates an invoice for a set of orders through the customer SDK's invoices client and hands back
 * the checkout URL. The application-side request is copied into the SDK request type, and the call
 * is awaited. The outcome is wrapped in an ApiResponseBase: a successful call fills Data, an
 * unsuccessful one fills Error through the error mapper, and an exception is stored in the result
 * and logged instead of being thrown.
 */
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Dto.Invoices;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;
using CreateInvoiceRequest = BrideMex.Account.Application.Dto.Invoices.CreateInvoiceRequest;

namespace BrideMex.Shared.Infrastructure.Services
{
    /// <summary>
    /// Service responsible for invoicing functionalities such
    /// as invoice creation and checkout
    /// </summary>
    public class InvoicesService(IInvoicesClient invoicesClient,
                                 IErrorMapperService errorMapperService,
                                 ILogger<InvoicesService> logger) : IInvoicesService
    {
        public async Task<ApiResponseBase<CreateInvoiceDto>> CreateInvoice(CreateInvoiceRequest request)
        {
            var result = new ApiResponseBase<CreateInvoiceDto>();

            // Mapping runs inside the try, so a null Orders list or another mapping failure
            // becomes a failed result rather than an exception; each order's Type is converted to
            // the SDK's OrderType with an explicit cast, which for enum or integer values maps by
            // number, so both sides must use the same numbering.
            try
            {
                //Map UI to Client models
                var creditRequest = new BrideMex.ClientSdk.Customer.V1.CreateInvoiceRequest
                {
                    Orders = request.Orders.Select(x => new OrderIdentifierDto { Id = x.Id, Type = (OrderType)x.Type }).ToList(),
                    PaymentMethodId = request.PaymentMethodId
                };

                var response = await invoicesClient.InvoicesAsync(creditRequest);

                if (response.Success)
                {
                    result.Success = true;
                    // Only CheckoutUrl is taken from the response data; nothing else from the
                    // created invoice is returned.
                    result.Data = new CreateInvoiceDto
                    {
                        CheckoutUrl = response.Data.CheckoutUrl,
                    };
                }
                else
                {
                    result.Error = await errorMapperService.Map(response.Error);
                }
            }
            catch (Exception ex)
            {
                // The exception is stored and logged under this method's name, and callers see it
                // only as Success left unset together with the stored error.
                result.SetExceptionResult(ex);
                logger.LogServiceException(ex, result.Error, nameof(CreateInvoice));
            }

            return result;
        }
    }
}
