/*
 * Wraps the DID number ordering client so that callers get ApiResponseBase results instead of SDK
 * responses. Each public method builds the SDK request from a DTO and awaits one client call. On
 * success it copies the SDK data into application DTOs; on an unsuccessful response it passes the
 * SDK error to the error mapper, which produces the Error with its message text. Exceptions are
 * caught, stored on the result through SetExceptionResult and logged under the method name, so no
 * exception leaves a method and each returns its result object. The service keeps no state beyond
 * the injected client, mapper and logger.
 */
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.Infrastructure.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.ClientSdk.Customer.V1;
using Microsoft.Extensions.Logging;
using CountryIso2 = BrideMex.ClientSdk.Customer.V1.CountryIso2;

namespace BrideMex.Shared.Infrastructure.Services
{
    public class DidNumberOrdersService : IDidNumberOrdersService
    {
        private readonly IDidNumbersOrdersClient _didNumbersOrdersClient;
        private readonly IErrorMapperService _errorMapperService;
        private readonly ILogger<DidNumberOrdersService> _logger;

        public DidNumberOrdersService(IDidNumbersOrdersClient didNumbersOrdersClient, IErrorMapperService errorMapperService, ILogger<DidNumberOrdersService> logger)
        {
            _didNumbersOrdersClient = didNumbersOrdersClient;
            _errorMapperService = errorMapperService;
            _logger = logger;
        }

        /// <summary>
        /// Lists one page of DID numbers. Paging, currency, country, area and the SMS filter are
        /// passed straight to the client, and the result holds the paging meta together with the
        /// mapped items.
        /// </summary>
        public async Task<ApiResponseBase<MetaResponse<DidNumbersResultDto>>> GetDidNumbersAsync(DidNumbersRequestDto filter)
        {
            var result = new ApiResponseBase<MetaResponse<DidNumbersResultDto>>();
            try
            {
                // The SMS filter becomes a nullable bool: an unset filter stays null,
                // SmsSupportType.Any becomes true, and any other set value becomes false.
                var smsSupport = filter.SmsSupport.HasValue ? filter.SmsSupport == SmsSupportType.Any : (bool?)null;
                var response = await _didNumbersOrdersClient.DidNumbersAsync(filter.OriginalCurrency, filter.PageNumber, filter.PageSize, filter.Country, filter.Area, smsSupport);
                if (response.Success)
                {
                    result.Success = true;
                    // Total, From and To are copied from the SDK meta; the empty Items list set
                    // here is replaced on the next step by the mapped items.
                    result.Data = new MetaResponse<DidNumbersResultDto>
                    {
                        Meta = new Meta
                        { Total = response.Data.Meta.Total, From = response.Data.Meta.From, To = response.Data.Meta.To },
                        Items = new List<DidNumbersResultDto>()
                    };
                    result.Data.Items = MapDidNumbersResultDto(response);
                }
                else
                {
                    // The type argument names this endpoint's SDK error-code enum; Map converts
                    // that code to an int and looks up the message text for it.
                    result.Error = await _errorMapperService.Map<GetDidNumberListErrorCodes>(response.Error);
                }
            }
            catch (Exception ex)
            {
                // Client, mapping and error-mapper exceptions all end here and are not rethrown;
                // SetExceptionResult runs first, and then its Error is passed to the log call.
                result.SetExceptionResult(ex);
                _logger.LogServiceException(ex, result.Error, nameof(GetDidNumbersAsync));
            }
            return result;
        }

        /// <summary>
        /// Prices a set of DIDs in the requested currency. Each requested DID and month count
        /// becomes one request item, and the client's totals and per-item prices are mapped back.
        /// </summary>
        public async Task<ApiResponseBase<DidNumberPriceDetailsResultDto>> GetDidNumberPriceDetailsAsync(DidNumberPriceDetailsRequestDto request)
        {
            var result = new ApiResponseBase<DidNumberPriceDetailsResultDto>();
            try
            {
                var apiRequest = new GetDidNumberPriceDetailsRequest { DidList = new List<GetDidPriceDetailsRequestItem>(), Currency = request.Currency };
                foreach (var item in request.DidList)
                {
                    // Only 3, 6 and 9 months map to their own purchase period; every other value,
                    // such as 12, 0 or 4, falls to Value12, so a Month of 4 is priced as a
                    // 12-month period.
                    var period = item.Month switch
                    {
                        3 => DidPurchasePeriod.Value3,
                        6 => DidPurchasePeriod.Value6,
                        9 => DidPurchasePeriod.Value9,
                        _ => DidPurchasePeriod.Value12,
                    };
                    apiRequest.DidList.Add(new GetDidPriceDetailsRequestItem { DidId = item.DidId, Period = period });
                }
                var response = await _didNumbersOrdersClient.PriceDetailsAsync(apiRequest);
                if (response.Success)
                {
                    result.Success = true;
                    result.Data = MapDidNumberPriceDetailsResultDto(response);
                }
                else
                {
                    result.Error = await _errorMapperService.Map<GetDidNumberPriceDetailsErrorCodes>(response.Error);
                }
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                _logger.LogServiceException(ex, result.Error, nameof(GetDidNumberPriceDetailsAsync));
            }
            return result;
        }

        /// <summary>
        /// Creates an invoice for the chosen DIDs and payment method and returns only the checkout
        /// URL from the client response.
        /// </summary>
        public async Task<ApiResponseBase<CreateDidNumberInvoiceResultDto>> CreateInvoiceAsync(CreateDidNumberInvoiceRequestDto request)
        {
            var result = new ApiResponseBase<CreateDidNumberInvoiceResultDto>();
            try
            {
                var DidList = new List<CreateCcDidInvoiceRequestItem>();
                foreach (var item in request.DidList)
                {
                    // Uses the same month-to-period rule as GetDidNumberPriceDetailsAsync, where
                    // 3, 6 and 9 map directly and anything else becomes Value12, so priced and
                    // invoiced periods agree for the same input.
                    var period = item.Month switch
                    {
                        3 => DidPurchasePeriod.Value3,
                        6 => DidPurchasePeriod.Value6,
                        9 => DidPurchasePeriod.Value9,
                        _ => DidPurchasePeriod.Value12,
                    };
                    DidList.Add(new CreateCcDidInvoiceRequestItem { DidId = item.DidId, Period = period });
                }
                var apiRequest = new CreateCcDidInvoiceRequest { DidList = DidList, PaymentMethodId = request.PaymentMethod };
                var response = await _didNumbersOrdersClient.CreateInvoiceAsync(apiRequest);
                // A null response returns the result as first constructed: this method sets no
                // Data or Error and logs nothing.
                if (response == null) return result;
                if (response.Success)
                {
                    result.Success = true;
                    result.Data = new CreateDidNumberInvoiceResultDto { CheckoutUrl = response.Data.CheckoutUrl };
                }
                else
                {
                    result.Error = await _errorMapperService.Map<CreateCcDidInvoiceErrorCodes>(response.Error);
                }
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                _logger.LogServiceException(ex, result.Error, nameof(CreateInvoiceAsync));
            }
            return result;
        }

        /// <summary>
        /// Returns the countries where DIDs can be ordered, copied into a new list of strings.
        /// </summary>
        public async Task<ApiResponseBase<List<string>>> GetCountriesAsync()
        {
            var result = new ApiResponseBase<List<string>>();
            try
            {
                var response = await _didNumbersOrdersClient.CountriesAsync(new GetValidDidCountriesRequest());
                // As in CreateInvoiceAsync, a null response returns the untouched result.
                if (response == null) return result;
                if (response.Success)
                {
                    result.Success = true;
                    result.Data = response.Data.Countries.ToList();
                }
                else
                {
                    result.Error = await _errorMapperService.Map<GetValidDidCountriesErrorCodes>(response.Error);
                }
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                _logger.LogServiceException(ex, result.Error, nameof(GetCountriesAsync));
            }
            return result;
        }

        public async Task<ApiResponseBase<List<string>>> GetAreasAsync(string countryIso2Code)
        {
            var result = new ApiResponseBase<List<string>>();
            try
            {
                // The ISO2 text is converted to the SDK CountryIso2 enum as a nullable value
                // before the areas are requested for it.
                var country = countryIso2Code.ToNullableEnum<CountryIso2>();
                var response = await _didNumbersOrdersClient.AreasAsync(country);
                if (response == null) return result;
                if (response.Success)
                {
                    result.Success = true;
                    result.Data = response.Data.Areas.ToList();
                }
                else
                {
                    result.Error = await _errorMapperService.Map<GetDidAreasRequestErrorCodes>(response.Error);
                }
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                _logger.LogServiceException(ex, result.Error, nameof(GetAreasAsync));
            }
            return result;
        }

        /// <summary>
        /// Returns the ordering options; MaximumDidNumberPerOrder is the only field carried over
        /// from the SDK data.
        /// </summary>
        public async Task<ApiResponseBase<GetDidInformationResultDto>> GetOptionsAsync()
        {
            var result = new ApiResponseBase<GetDidInformationResultDto>();
            try
            {
                var response = await _didNumbersOrdersClient.OptionsAsync();
                if (response == null) return result;
                if (response.Success)
                {
                    result.Success = true;
                    result.Data = new GetDidInformationResultDto { MaximumDidNumberPerOrder = response.Data.MaximumDidNumberPerOrder };
                }
                else
                {
                    result.Error = await _errorMapperService.Map<GetDidInformationErrorCodes>(response.Error);
                }
            }
            catch (Exception ex)
            {
                result.SetExceptionResult(ex);
                _logger.LogServiceException(ex, result.Error, nameof(GetOptionsAsync));
            }
            return result;
        }

        /// <summary>
        /// Projects each SDK list item into a DidNumbersResultDto in the same order. A null Area or
        /// Currency becomes an empty string, and the other fields, including the fees and
        /// SmsSupport, are copied unchanged.
        /// </summary>
        private static List<DidNumbersResultDto> MapDidNumbersResultDto(Response<GetDidNumberListResult, GetDidNumberListErrorCodes> response)
        {
            return response.Data.Items.Select(item => new DidNumbersResultDto
            {
                Id = item.Id,
                Country = item.Country,
                Area = item.Area ?? string.Empty,
                Currency = item.Currency ?? string.Empty,
                MonthlyFee = item.MonthlyFee,
                Number = item.Number,
                SmsSupport = item.SmsSupport,
                SetupFee = item.SetupFee,
                MinimumMonth = item.MinimumMonth,
                IncomingSmsFee = item.IncomingSmsFee,
                IncomingCallPerMinute = item.IncomingCallPerMinute,
                MonthlyFreeIncomingCallMinutes = item.MonthlyFreeIncomingCallMinutes,
            }).ToList();
        }

        /// <summary>
        /// Copies the order-level values (exchange rate, discount, subtotal, tax, total and both
        /// currencies), then adds one DidNumberPriceItemDto per SDK item in SDK order; no amount is
        /// recalculated here.
        /// </summary>
        private DidNumberPriceDetailsResultDto MapDidNumberPriceDetailsResultDto(Response<GetDidNumberPriceDetailsResultDto, GetDidNumberPriceDetailsErrorCodes> response)
        {
            var result = new DidNumberPriceDetailsResultDto
            {
                ExchangeRate = response.Data.ExchangeRate,
                Currency = response.Data.Currency,
                Discount = response.Data.Discount,
                Subtotal = response.Data.Subtotal,
                Tax = response.Data.Tax,
                TotalPrice = response.Data.TotalPrice,
                UserCurrency = response.Data.UserCurrency,
                Items = new List<DidNumberPriceItemDto>()
            };
            foreach (var item in response.Data.Items)
            {
                result.Items.Add(new DidNumberPriceItemDto
                {
                    Currency = item.Currency,
                    Country = item.Country,
                    DidId = item.DidId,
                    MonthlyFee = item.MonthlyFee,
                    SetupFee = item.SetupFee,
                    TotalPrice = item.TotalPrice,
                    PhoneNumber = item.PhoneNumber
                });
            }

            return result;
        }
    }
}
