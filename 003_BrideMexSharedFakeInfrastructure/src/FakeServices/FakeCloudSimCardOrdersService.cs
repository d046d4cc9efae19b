/*
 * Answers the cloud SIM card endpoints from CloudSimCardOrdersFakeData and BusinessOrdersFakeData.
 * Two helpers, PortSetupFee and LinePrice, hold the pricing, so the order total stored on
 * creation, the price lines and the per-year options all agree. Card listing pages the fake list
 * in memory. The price summary joins the requested cards to that same list, then takes a tenth off
 * the subtotal.
 */
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.Shared.FakeInfrastructure.FakeData;
using BrideMex.Shared.FakeInfrastructure.FakeData.Business;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices
{
    /// <summary>
    /// Cloud SIM stub; apart from order creation, paging and price lines, every method returns
    /// fixed values after a delay.
    /// </summary>
    public class FakeCloudSimCardOrdersService : ICloudSimCardOrdersService
    {
        /// <summary>
        /// The order gets its own id with no delay, kept with the cards' total by the price lines'
        /// formula.
        /// </summary>
        public async Task<ApiResponseBase<OrderIdentifierDto>> CloudsimCardOrders(List<CloudsimCardOrdersRequest> simCards)
        {
            // An empty list stores total 0 and count 0. Example: a 2-year shared card (70) and a
            // 1-year non-shared card (100) store an order of 170 with count 2.
            var response = new ApiResponseBase<OrderIdentifierDto>
            {
                Success = true,
                Data = BusinessOrdersFakeData.AddOrder(OrderType.CloudSimCard, simCards.Sum(s => LinePrice(s.Years, s.PortType)), simCards.Count)
            };
            return await Task.FromResult(response);
        }

        public async Task<ApiResponseBase<MetaResponse<GetCarrierSummaryResult>>> GetCarrierSummaryAsync(
            bool originalCurrency)
        {
            await Task.Delay(1000);
            // The flag is passed straight through; Meta.Total is the full count because this list
            // is not paged.
            var result = CloudSimCardOrdersFakeData.GetCarriersSummary(
                originalCurrency);
            return new ApiResponseBase<MetaResponse<GetCarrierSummaryResult>>
            {
                Success = true,
                Data = new MetaResponse<GetCarrierSummaryResult>
                {
                    Meta = new Meta
                    {
                        Total = result.Count
                    },
                    Items = result
                }
            };
        }

        public async Task<ApiResponseBase<MetaResponse<GetCloudSimCardsResult>>> GetCloudSimCardsAsync(
            GetCloudSimCardsRequest filter)
        {
            await Task.Delay(1000);
            var result = CloudSimCardOrdersFakeData.GetCloudSimCardNumbers(filter);
            // The total is taken before paging. PageNumber is 1-based: page 2 of size 5 skips 5
            // and takes 5, and a page past the end returns no items but keeps the total.
            var totalCount = result.Count;
            result = result.Skip((filter.PageNumber - 1) * filter.PageSize).Take(filter.PageSize).ToList();

            var response = new ApiResponseBase<MetaResponse<GetCloudSimCardsResult>>
            {
                Success = true,
                Data = new MetaResponse<GetCloudSimCardsResult>
                {
                    Meta = new Meta
                    {
                        Total = totalCount
                    },
                    Items = result
                }
            };
            return await Task.FromResult(response);
        }

        /// <summary>
        /// Only the Shared port type is free; every other type costs 50.
        /// </summary>
        static decimal PortSetupFee(CloudSimCardPortType portType) => portType == CloudSimCardPortType.Shared ? 0 : 50;

        /// <summary>
        /// The page's formula for one card: years x 20 + 30 + years x port setup fee.
        /// </summary>
        static decimal LinePrice(int years, CloudSimCardPortType portType) => years * (20 + PortSetupFee(portType)) + 30;

        public async Task<ApiResponseBase<GetCloudSimCardPriceDetailsResult>>
            GetPriceDetailsAsync(GetCloudSimCardPriceDetailsRequest request)
        {
            // The join is an inner join on Id against the fake cards listed with OriginalCurrency
            // set. A requested id absent from that list gets no line and adds nothing to the
            // totals, and each matching request entry produces its own line. AllowedYears prices
            // 1, 2 and 3 years for the card's port type, e.g. 50, 70 and 90 for a shared port.
            await Task.Delay(1000);

            // One price line is built for each requested SIM card, with its number and country and
            // the same fixed fees; a shared port has no port setup fee.
            var cartItems = request.SimCardIdPortType.Join(CloudSimCardOrdersFakeData.GetCloudSimCardNumbers(new GetCloudSimCardsRequest { OriginalCurrency = true }), s => s.Id, c => c.Id, (s, c) => new CloudSimCardPriceItem
            {
                SimCardId = s.Id,
                Currency = request.Currency ?? "EUR",
                MonthlyFee = 20,
                PortSetupFee = PortSetupFee(s.PortType),
                PhoneNumber = c.Number,
                SimNumberFee = 30,
                TotalPrice = LinePrice(s.Years, s.PortType),
                Country = c.Country,
                PortType = s.PortType,
                Years = s.Years,
                AllowedYears = new[] { 1, 2, 3 }.Select(y => new CloudSimAllowedPurchasingYear { Years = y, Cost = new MoneyModel { Value = LinePrice(y, s.PortType), Currency = request.Currency ?? "EUR" } }).ToList()
            }).ToList();

            // No currency means EUR at rate 1; any given currency gets rate 0.2345, but the line
            // prices stay the same numbers. The discount is a tenth of the subtotal: lines of 170
            // and 70 give subtotal 240, discount 24 and total 216, and tax is always zero.
            var result = new ApiResponseBase<GetCloudSimCardPriceDetailsResult>
            {
                Success = true,
                Data = new GetCloudSimCardPriceDetailsResult
                {
                    Currency = request.Currency ?? "EUR",
                    ExchangeRate = request.Currency == null ? 1 : 0.2345m,
                    Discount = cartItems.Sum(x => x.TotalPrice) / 10,
                    Tax = decimal.Zero,
                    Subtotal = cartItems.Sum(x => x.TotalPrice),
                    TotalPrice = cartItems.Sum(x => x.TotalPrice) - cartItems.Sum(x => x.TotalPrice) / 10,
                    Items = cartItems
                }
            };
            return result;
        }

        public async Task<ApiResponseBase<CreateCloudSimCardInvoiceResult>> CreateInvoiceAsync(
            CreateCloudSimCardInvoiceRequest request)
        {
            // The request is ignored; the checkout URL is the fixed "dashboard" string, as in the
            // accounts fake.
            await Task.Delay(1000);
            return new ApiResponseBase<CreateCloudSimCardInvoiceResult>
            {
                Success = true,
                Data = new CreateCloudSimCardInvoiceResult
                {
                    CheckoutUrl = "dashboard"
                }
            };
        }

        public async Task<ApiResponseBase<GetSharedSimActivationInfoResult>> SharedOptionsAsync()
        {
            // Fixed limits returned after half a second; nothing here reads or enforces them.
            await Task.Delay(500);
            var response = new ApiResponseBase<GetSharedSimActivationInfoResult>
            {
                Success = true,
                Data = new GetSharedSimActivationInfoResult
                {
                    ActivationDuration = 16,
                    MonthlyActivationLimit = 28,
                    MaximumInOrderCount = 3
                }
            };
            return response;
        }
    }
}
