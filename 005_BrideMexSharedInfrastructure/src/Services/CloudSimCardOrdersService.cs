/*
 * Forwards cloud SIM card requests from the account application layer to a remote orders client
 * and converts the answers back into application result models. Every public method builds an
 * ApiResponseBase, makes exactly one call on the client and, on success, copies the response
 * fields into new result objects and returns with Success set to true. Otherwise the client's
 * error is turned into the result's error by the error mapper. Any exception thrown inside the
 * try, including one from a mapping step or from reading a null field in the response, is recorded
 * on the result and logged. Callers therefore see failures in the returned object rather than as
 * exceptions. The methods share only the three injected dependencies, so they can be called in any
 * order.
 */
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Shared.Infrastructure.Extensions;
using BrideMex.Shared.Infrastructure.Mapper;
using OrderIdentifierDto = BrideMex.Account.Application.Dto.Business.OrderIdentifierDto;

namespace BrideMex.Shared.Infrastructure.Services;

public class CloudSimCardOrdersService : ICloudSimCardOrdersService
{
    private readonly ICloudSimCardOrdersClient _cloudSimCardOrdersClient;
    private readonly IErrorMapperService _errorMapper;
    private readonly ILogger<CloudSimCardOrdersService> _logger;

    public CloudSimCardOrdersService(ICloudSimCardOrdersClient cloudSimCardOrdersClient,
        IErrorMapperService errorMapperService, ILogger<CloudSimCardOrdersService> logger)
    {
        _cloudSimCardOrdersClient = cloudSimCardOrdersClient;
        _errorMapper = errorMapperService;
        _logger = logger;
    }

    /// <summary>
    /// Submits an order for the given SIM cards and returns only the order Id the client reports.
    /// PortType and Years are cast to the client enums by numeric value. The cast does no checking,
    /// so an integer with no matching enum member is sent unchanged. A null list makes Select
    /// throw, and the catch turns that into an exception result. An empty list sends an order with
    /// no cards.
    /// </summary>
    public async Task<ApiResponseBase<OrderIdentifierDto>> CloudsimCardOrders(List<CloudsimCardOrdersRequest> simCards)
    {
        var apiResult = new ApiResponseBase<OrderIdentifierDto>();

        try
        {
            var request = new CreateCsOrdersRequest
            {
                SimCards = simCards.Select(x =>
                        new CreateCsOrderDto
                        {
                            Id = x.Id,
                            PortType = (SimCardPortType)x.PortType,
                            Years = (SimCardPurchasingYears)x.Years
                        })
                    .ToList()
            };

            var response = await _cloudSimCardOrdersClient.ProceedOrderAsync(request);

            // The success branch reads response.Data without a null check, so a successful
            // response with no data ends in the catch block.
            if (response.Success)
            {
                apiResult.Success = true;
                apiResult.Data = new OrderIdentifierDto
                {
                  Id = response.Data.Id
                };
                return apiResult;
            }

            // This line runs only when the client reports failure. Success is never set on this
            // path, and Data is left unassigned.
            apiResult.Error = await _errorMapper.Map(response.Error);
        }
        catch (Exception exception)
        {
            // SetExceptionResult runs before logging because the log call reads apiResult.Error,
            // so it records whatever error that method has just written.
            apiResult.SetExceptionResult(exception);
            _logger.LogServiceException(exception, apiResult.Error);
        }

        return apiResult;
    }

    /// <summary>
    /// Returns the carrier price list with its paging meta. originalCurrency is passed to the
    /// client unchanged. Each fee goes through the Map extension, and the client's Logo field
    /// becomes CarrierLogo in the result.
    /// </summary>
    public async Task<ApiResponseBase<MetaResponse<GetCarrierSummaryResult>>> GetCarrierSummaryAsync(
        bool originalCurrency)
    {
        var apiResult = new ApiResponseBase<MetaResponse<GetCarrierSummaryResult>>();

        try
        {
            var response = await _cloudSimCardOrdersClient.CarrierPlansAsync(originalCurrency);

            if (response.Success)
            {
                apiResult.Success = true;
                // Meta is rebuilt field by field instead of being reused, so Total, From and To
                // come straight from the client's paging values.
                apiResult.Data = new MetaResponse<GetCarrierSummaryResult>
                {
                    Meta = new Meta
                    {
                        Total = response.Data.Meta.Total,
                        From = response.Data.Meta.From,
                        To = response.Data.Meta.To,
                    },
                    Items = response.Data.Items.Select(x => new GetCarrierSummaryResult
                    {
                        Country = x.Country,
                        Carrier = x.Carrier,
                        NumberRange = x.NumberRange,
                        CallFee = x.CallFee.Map(),
                        SmsFee = x.SmsFee.Map(),
                        MonthlyFee = x.MonthlyFee.Map(),
                        CarrierLogo = x.Logo
                    }).ToList()
                };
                return apiResult;
            }

            apiResult.Error = await _errorMapper.Map(response.Error);
        }
        catch (Exception exception)
        {
            apiResult.SetExceptionResult(exception);
            _logger.LogServiceException(exception, apiResult.Error);
        }

        return apiResult;
    }

    /// <summary>
    /// Returns one page of SIM cards matching the filter. The meta and item copying works the same
    /// way as in GetCarrierSummaryAsync.
    /// </summary>
    public async Task<ApiResponseBase<MetaResponse<GetCloudSimCardsResult>>> GetCloudSimCardsAsync(
        GetCloudSimCardsRequest filter)
    {
        var apiResult = new ApiResponseBase<MetaResponse<GetCloudSimCardsResult>>();

        try
        {
            // The arguments are positional, so their order must match the client method's
            // parameters. NumberFilterType is sent as text from ToString: the member name for a
            // defined value, or its digits for an undefined one.
            var response = await _cloudSimCardOrdersClient.SimCardsAsync(filter.OriginalCurrency, filter.PageNumber,
                filter.PageSize, filter.Country, filter.Carrier, filter.Number, filter.NumberFilterType.ToString());

            if (response.Success)
            {
                apiResult.Success = true;
                apiResult.Data = new MetaResponse<GetCloudSimCardsResult>
                {
                    Meta = new Meta
                    {
                        Total = response.Data.Meta.Total,
                        From = response.Data.Meta.From,
                        To = response.Data.Meta.To,
                    },
                    Items = response.Data.Items.Select(x => new GetCloudSimCardsResult
                    {
                        Id = x.Id,
                        Country = x.Country,
                        Carrier = x.Carrier,
                        Number = x.Number,
                        Currency = x.Currency,
                        CallFee = x.CallFee,
                        SmsFee = x.SmsFee,
                        MonthlyFee = x.MonthlyFee,
                        SetupFee = x.SetupFee,
                        Logo = x.Logo,
                    }).ToList()
                };
                return apiResult;
            }

            apiResult.Error = await _errorMapper.Map(response.Error);
        }
        catch (Exception exception)
        {
            apiResult.SetExceptionResult(exception);
            _logger.LogServiceException(exception, apiResult.Error);
        }

        return apiResult;
    }

    /// <summary>
    /// Asks the client to price the selected cards in request.Currency. It returns per-card prices,
    /// the years each card can be bought for, and order totals (discount, subtotal, tax, total and
    /// exchange rate).
    /// </summary>
    public async Task<ApiResponseBase<GetCloudSimCardPriceDetailsResult>> GetPriceDetailsAsync(
        GetCloudSimCardPriceDetailsRequest request)
    {
        var apiResult = new ApiResponseBase<GetCloudSimCardPriceDetailsResult>();

        try
        {
            // Each selected card is sent with its Id, and with PortType and Years converted to
            // client enums by number, the same way as when an order or invoice is created.
            var input = new GetCsSimCardPriceDetailsRequest
            {
                Currency = request.Currency,
                SimCards = request.SimCardIdPortType
                    .Select(x => new CsPriceDetailsRequestItem
                    {
                        Id = x.Id,
                        PortType = (SimCardPortType)x.PortType,
                        Years = (SimCardPurchasingYears)x.Years
                    }).ToList()
            };

            var response = await _cloudSimCardOrdersClient.PriceDetailsAsync(input);

            if (response.Success)
            {
                apiResult.Success = true;
                apiResult.Data = new GetCloudSimCardPriceDetailsResult
                {
                    Currency = response.Data.Currency,
                    Items = response.Data.Items.Select(x => new CloudSimCardPriceItem()
                    {
                        Currency = x.Currency,
                        MonthlyFee = x.MonthlyFee,
                        PortSetupFee = x.PortSetupFee,
                        TotalPrice = x.TotalPrice,
                        PhoneNumber = x.PhoneNumber,
                        SimCardId = x.SimCardId,
                        SimNumberFee = x.SimNumberFee,
                        Country = x.Country,
                        PortType = (Account.Domain.Enums.CloudSimCardPortType)x.PortType,
                        Years = (int)x.Years,
                        AllowedYears = x.PurchasingYearsList.Select(a =>
                                new CloudSimAllowedPurchasingYear
                                {
                                    Years = (int)a.Year,
                                    Cost = new MoneyModel
                                    {
                                        Value = a.Cost.Value,
                                        Currency = a.Cost.Currency
                                    }
                                })
                            .ToList()
                    }).ToList(),
                    Discount = response.Data.Discount,
                    Subtotal = response.Data.Subtotal,
                    Tax = response.Data.Tax,
                    TotalPrice = response.Data.TotalPrice,
                    ExchangeRate = response.Data.ExchangeRate
                };
                return apiResult;
            }

            apiResult.Error = await _errorMapper.Map(response.Error);
        }
        catch (Exception exception)
        {
            apiResult.SetExceptionResult(exception);
            _logger.LogServiceException(exception, apiResult.Error);
        }

        return apiResult;
    }

    /// <summary>
    /// Creates an invoice for the selected cards using the given payment method. It returns only
    /// the checkout URL from the client.
    /// </summary>
    public async Task<ApiResponseBase<CreateCloudSimCardInvoiceResult>> CreateInvoiceAsync(
        CreateCloudSimCardInvoiceRequest request)
    {
        var apiResult = new ApiResponseBase<CreateCloudSimCardInvoiceResult>();

        try
        {
            // The card list is built the same way as in CloudsimCardOrders, but with a different
            // client DTO type, SimCardInvoiceDto.
            var input = new CreateCsInvoiceRequest
            {
                PaymentMethodId = request.PaymentMethodId,
                SimCards = request.SimCardIdPortType.Select(x =>
                        new SimCardInvoiceDto
                        {
                            Id = x.Id,
                            PortType = (SimCardPortType)x.PortType,
                            Years = (SimCardPurchasingYears)x.Years
                        })
                    .ToList()
            };

            var response = await _cloudSimCardOrdersClient.CreateInvoiceAsync(input);

            if (response.Success)
            {
                apiResult.Success = true;
                apiResult.Data = new CreateCloudSimCardInvoiceResult
                {
                    CheckoutUrl = response.Data.CheckoutUrl
                };
                return apiResult;
            }

            apiResult.Error = await _errorMapper.Map(response.Error);
        }
        catch (Exception exception)
        {
            apiResult.SetExceptionResult(exception);
            _logger.LogServiceException(exception, apiResult.Error);
        }

        return apiResult;
    }

    /// <summary>
    /// Takes no input and copies three activation limits from the client's options: the activation
    /// duration, the monthly activation limit and the maximum count in an order.
    /// </summary>
    public async Task<ApiResponseBase<GetSharedSimActivationInfoResult>> SharedOptionsAsync()
    {
        var apiResult = new ApiResponseBase<GetSharedSimActivationInfoResult>();

        try
        {
            var response = await _cloudSimCardOrdersClient.OptionsAsync();

            if (response.Success)
            {
                apiResult.Success = true;
                apiResult.Data = new GetSharedSimActivationInfoResult
                {
                    ActivationDuration = response.Data.ActivationDuration,
                    MonthlyActivationLimit = response.Data.MonthlyActivationLimit,
                    MaximumInOrderCount = response.Data.MaximumInOrderCount,
                };
                return apiResult;
            }

            apiResult.Error = await _errorMapper.Map(response.Error);
        }
        catch (Exception exception)
        {
            apiResult.SetExceptionResult(exception);
            _logger.LogServiceException(exception, apiResult.Error);
        }

        return apiResult;
    }
}
