/*
 * Looks up per-minute call rates from a platform-rates client and maps each area-rate DTO into a
 * CallRateModel list. Lookups can be by country code, by one destination number or by a list of
 * numbers. GetCallbackRateAsync builds on GetCallRateList, passing a number only, and turns the
 * first rate found into callback info. Every public method defaults a blank currency to USD, maps
 * client errors through IErrorMapperService, and records and logs exceptions on the response
 * instead of throwing. The three private mappers append to the response's Data list, so the caller
 * must create that list before calling them.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CallRate;
using BrideMex.Account.Domain.Models.Callback;
using BrideMex.Shared.Infrastructure.Extensions;
using Microsoft.Extensions.Logging;
using BrideMex.ClientSdk.Customer.V1;

namespace BrideMex.Shared.Infrastructure.Services;

public class PlatformRatesService : IPlatformRatesService
{
    private readonly IPlatformRatesClient _platformRatesClient;
    private readonly IErrorMapperService _errorMapperService;
    private readonly ILogger<PlatformRatesService> _logger;

    public PlatformRatesService(IPlatformRatesClient platformRatesClient, IErrorMapperService errorMapperService,
        ILogger<PlatformRatesService> logger)
    {
        _platformRatesClient = platformRatesClient;
        _errorMapperService = errorMapperService;
        _logger = logger;
    }

    /// <summary>
    /// Country and phone number are checked independently, and a blank value skips that lookup. If
    /// both are blank, no client call is made and the response comes back without Success or Data
    /// set here.
    /// </summary>
    public async Task<ApiResponseBase<List<CallRateModel>>> GetCallRateList(string country, string phoneNumber,
        string currency)
    {
        var response = new ApiResponseBase<List<CallRateModel>>();
        try
        {
            // Null, empty or whitespace-only currency all fall back to USD before any client call.
            if (string.IsNullOrWhiteSpace(currency))
            {
                currency = "USD";
            }

            if (!string.IsNullOrWhiteSpace(country))
            {
                var areaRateDtoListResponse = await _platformRatesClient.CallRatesByCountryCodeAsync(country, currency);

                if (areaRateDtoListResponse.Success)
                {
                    response.Success = true;
                    response.Data = new();
                    MapCallRateListByCountryCode(areaRateDtoListResponse, response);
                }
                else
                {
                    response.Error = await _errorMapperService.Map(areaRateDtoListResponse.Error);
                }
            }
            
            // When both country and number are given, this lookup runs second and assigns a new
            // Data list, so the country results are discarded from the returned data.
            if (!string.IsNullOrWhiteSpace(phoneNumber))
            {
                var areaRateDtoListResponse =
                    await _platformRatesClient.CallRatesByDestinationNumberAsync(phoneNumber, currency);

                if (areaRateDtoListResponse.Success)
                {
                    response.Success = true;
                    response.Data = new();
                    MapCallRateListDestinationNumber(areaRateDtoListResponse, response);
                }
                else
                {
                    response.Error = await _errorMapperService.Map(areaRateDtoListResponse.Error);
                }
            }
        }
        catch (Exception e)
        {
            response.SetExceptionResult(e);
            _logger.LogServiceException(e, response.Error);
        }

        return response;
    }
    
    /// <summary>
    /// Sends the whole number list in one client call rather than one call per number.
    /// </summary>
    public async Task<ApiResponseBase<List<CallRateModel>>> GetCallRateListByNumbers(List<string> phoneNumberList, string currency)
    {
        var response = new ApiResponseBase<List<CallRateModel>>();
        try
        {
            if (string.IsNullOrWhiteSpace(currency))
            {
                currency = "USD";
            }
            
            // An empty list skips the client call entirely and leaves the response without Success
            // or Data set here. A null list throws and ends in the catch below.
            if (phoneNumberList.Count > 0)
            {
                var areaRateDtoListResponse =
                    await _platformRatesClient.CallRatesByDestinationNumbersAsync(phoneNumberList, currency);

                if (areaRateDtoListResponse.Success)
                {
                    response.Success = true;
                    response.Data = new();
                    MapCallRateDtoByNumberList(areaRateDtoListResponse, response);
                }
                else
                {
                    response.Error = await _errorMapperService.Map(areaRateDtoListResponse.Error);
                }
            }
        }
        catch (Exception e)
        {
            response.SetExceptionResult(e);
            _logger.LogServiceException(e, response.Error);
        }

        return response;
    }

    public async Task<ApiResponseBase<CallbackInfoResponse>> GetCallbackRateAsync(CallbackInfoRequest request)
    {
        var response = new ApiResponseBase<CallbackInfoResponse>();
        try
        {
            // Passing an empty country sends GetCallRateList down its destination-number path
            // only; a blank request currency becomes USD inside that call.
            var callRatesResponse = await GetCallRateList(string.Empty, request.PhoneNumber, request.Currency);

            if (callRatesResponse.Success)
            {
                // An empty rate list returns the fresh response without setting Success or Error.
                if (callRatesResponse.Data.Count <= 0)
                {
                    return response;
                }

                response.Success = true;
                // Only the first rate returned for the number is used, even when several areas
                // match.
                var callRate = callRatesResponse.Data[0];

                response.Data.Carrier = callRate.Carrier;
                response.Data.RatePerMinute = callRate.Rate;
                // The block lengths are cast to decimal for the callback model; for example, an
                // initial block of 60 becomes 60m.
                response.Data.InitialBlockInSeconds = (decimal)callRate.InitialBlock;
                response.Data.BillingBlockInSeconds = (decimal)callRate.BillingBlock;
                response.Data.GeographicArea = callRate.Area;
                response.Data.NumberType = callRate.NumberType;
            }
            else
            {
                // The error was already mapped inside GetCallRateList, so it is copied as is
                // rather than mapped a second time.
                response.Error = callRatesResponse.Error;
            }
        }
        catch (Exception e)
        {
            response.SetExceptionResult(e);
            _logger.LogServiceException(e, response.Error);
        }

        return response;
    }
    
    /// <summary>
    /// Copies country name, carrier, area, rate and both block lengths. Unlike the number-list
    /// mapper, it sets no Gpn or Number.
    /// </summary>
    private static void MapCallRateListByCountryCode(
        Response<List<AreaRateDto>,
            GetCallRatesByCountryCodeErrorCodes> areaRateDtoListResponse,
        ApiResponseBase<List<CallRateModel>> response)
    {
        foreach (var areaRateDto in areaRateDtoListResponse.Data)
        {
            response.Data.Add(new CallRateModel
            {
                Country = areaRateDto.CountryName,
                Carrier = areaRateDto.Carrier,
                Area = areaRateDto.Area,
                Rate = areaRateDto.Rate,
                InitialBlock = areaRateDto.InitBlock,
                BillingBlock = areaRateDto.BillingBlock
            });
        }
    }
    
    private static void MapCallRateDtoByNumberList(
        Response<GetCallRatesByDestinationNumbersResultDto,
            GetCallRatesByDestinationNumbersErrorCodes> callRateDtoResponse,
        ApiResponseBase<List<CallRateModel>> response)
    {
        // Missing Data or Rates leaves the list empty while the caller has already set Success, so
        // a successful response with no rates is possible.
        if (callRateDtoResponse.Data?.Rates == null)
        {
            return;
        }
        
        foreach (var areaRateDto in callRateDtoResponse.Data?.Rates)
        {
            // Each rate also carries Gpn and Number, which let callers match results back to the
            // numbers they sent.
            response.Data.Add(new CallRateModel
            {
                Country = areaRateDto.CountryName,
                Carrier = areaRateDto.Carrier,
                Area = areaRateDto.Area,
                Rate = areaRateDto.Rate,
                InitialBlock = areaRateDto.InitBlock,
                BillingBlock = areaRateDto.BillingBlock,
                Gpn = areaRateDto.Gpn,
                Number = areaRateDto.Number
            });
        }
    }
    
    /// <summary>
    /// Performs the same field copy as the country-code mapper, but for the
    /// single-destination-number client response type.
    /// </summary>
    private static void MapCallRateListDestinationNumber(
        Response<List<AreaRateDto>,
            GetCallRatesByDestinationNumberErrorCodes> areaRateDtoListResponse,
        ApiResponseBase<List<CallRateModel>> response)
    {
        foreach (var areaRateDto in areaRateDtoListResponse.Data)
        {
            response.Data.Add(new CallRateModel
            {
                Country = areaRateDto.CountryName,
                Carrier = areaRateDto.Carrier,
                Area = areaRateDto.Area,
                Rate = areaRateDto.Rate,
                InitialBlock = areaRateDto.InitBlock,
                BillingBlock = areaRateDto.BillingBlock
            });
        }
    }
}
