/*
 * Serves DID number search, pricing, invoicing and option lookups from the sample number list in
 * DidNumberOrdersFakeData, each after a half-second delay. Search applies the currency, country,
 * area and SMS filters in turn, counts the matches, then cuts out one page. Pricing looks up each
 * requested number by Id and adds setup and monthly fees into a discounted total. The country and
 * area lists come from the same samples, so any value they offer matches at least one number in
 * search.
 */
using BrideMex.Account.Application.Dto.VirtualNumber;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.LinkedPhoneNumber;
using BrideMex.Shared.FakeInfrastructure.FakeData;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakeDidNumberOrdersService : IDidNumberOrdersService
{
    public async Task<ApiResponseBase<MetaResponse<DidNumbersResultDto>>> GetDidNumbersAsync(
        DidNumbersRequestDto filter)
    {
        await Task.Delay(500);
        
        // Copying into a new list lets the filters below reassign list without replacing the list
        // the fake data returned.
        var list = new List<DidNumbersResultDto>(DidNumberOrdersFakeData.GetDidNumbersResultList());

        // Only an explicit false relabels each sample's currency as USD; the fee amounts are left
        // unchanged.
        if (filter.OriginalCurrency is false)
            foreach (var item in list)
                item.Currency = "USD";
        
        // An empty country or area filter means no restriction; otherwise a number is kept only if
        // its value is among those given.
        if (filter.Country.Any())
            list = list.Where(x => filter.Country.Contains(x.Country)).ToList();
        
        if (filter.Area.Any())
            list = list.Where(x => filter.Area.Contains(x.Area)).ToList();
        
        // A null SmsSupport keeps all numbers; Yes keeps those with SMS support, and any other
        // value keeps those without.
        if (filter.SmsSupport != null)
            list = list.Where(x => x.SmsSupport == (filter.SmsSupport == SmsSupportType.Yes)).ToList();
        
        // The total is taken before paging, so Meta.Total counts every match and not just the page
        // returned.
        int total = list.Count;
        
        // PageNumber is 1-based: with PageNumber 2 and PageSize 10, ten matches are skipped and
        // the next ten returned, and a page past the end yields an empty list.
        list = list.Skip((filter.PageNumber - 1) * filter.PageSize).Take(filter.PageSize).ToList();
        
        ApiResponseBase <MetaResponse<DidNumbersResultDto>> response = new()
        {
            Success = true,
            Data = new MetaResponse<DidNumbersResultDto>()
            {
                Meta = new Meta()
                {
                    Total = total
                },
                Items = list
            }
        };
        return response;
    }

    public async Task<ApiResponseBase<DidNumberPriceDetailsResultDto>> GetDidNumberPriceDetailsAsync(DidNumberPriceDetailsRequestDto request)
    {
        await Task.Delay(500);

        var list = DidNumberOrdersFakeData.GetDidNumbersResultList();

        ApiResponseBase<DidNumberPriceDetailsResultDto> response = new ApiResponseBase<DidNumberPriceDetailsResultDto>()
        {
            Success = true,
            Data = new DidNumberPriceDetailsResultDto()
            {
                Items = new List<DidNumberPriceItemDto>()
            }
        };
        
        // An empty currency counts as none: the quote is in the account's own USD at rate 1, and in
        // any other asked currency at a fixed 0.2345.
        response.Data.Currency = string.IsNullOrEmpty(request.Currency) ? "USD" : request.Currency;
        response.Data.ExchangeRate = response.Data.Currency == "USD" ? 1 : 0.2345m;

        foreach (DidNumberPriceInfoRequestItemDto item in request.DidList)
        {
            // A DidId with no sample number is skipped, so Items can be shorter than DidList.
            DidNumbersResultDto? priceInfo = list.FirstOrDefault(x => x.Id == item.DidId);
            if (priceInfo == null)
                continue;
            
            // TotalPrice is one setup fee plus the monthly fee for each month asked: setup 5,
            // monthly 2 and 12 months give 29. The fees are copied as listed, without applying
            // ExchangeRate.
            DidNumberPriceItemDto priceItem = new DidNumberPriceItemDto()
            {
                DidId = priceInfo.Id,
                Country = priceInfo.Country,
                Currency = response.Data.Currency,
                PhoneNumber = priceInfo.Number,
                SetupFee = priceInfo.SetupFee,
                MonthlyFee = priceInfo.MonthlyFee,
                TotalPrice = priceInfo.SetupFee + (priceInfo.MonthlyFee* item.Month),
            };
            response.Data.Items.Add(priceItem);
        }

        response.Data.Subtotal = response.Data.Items.Sum(x => x.TotalPrice);
        // The discount is a flat tenth of the subtotal: a subtotal of 100 gives a discount of 10
        // and a total of 90, with no tax added.
        response.Data.Discount = response.Data.Subtotal / 10;
        response.Data.TotalPrice = response.Data.Subtotal - response.Data.Discount;
        response.Data.Tax = 0;
        return response;
    }

    /// <summary>
    /// The request is not read; every invoice succeeds with the relative dashboard path as its
    /// checkout URL.
    /// </summary>
    public async Task<ApiResponseBase<CreateDidNumberInvoiceResultDto>> CreateInvoiceAsync(CreateDidNumberInvoiceRequestDto request)
    {
        await Task.Delay(500);
        ApiResponseBase<CreateDidNumberInvoiceResultDto> response = new ApiResponseBase<CreateDidNumberInvoiceResultDto>()
        {
            Success = true,
            Data = new CreateDidNumberInvoiceResultDto()
            {
                CheckoutUrl = "dashboard",
            }
        };
        return response;
    }

    /// <summary>
    /// Countries are taken from every sample number without removing repeats, so a country appears
    /// once per number it has; GetAreasAsync, by contrast, applies Distinct.
    /// </summary>
    public async Task<ApiResponseBase<List<string>>> GetCountriesAsync()
    {
        await Task.Delay(500);
        ApiResponseBase<List<string>> response = new()
        {
            Success = true,
            Data = DidNumberOrdersFakeData.GetDidNumbersResultList().Select(x => x.Country).ToList()
        };
        
        return response;
    }

    /// <summary>
    /// Areas come from samples whose Country equals the given code exactly, each listed once; an
    /// unknown code yields an empty list.
    /// </summary>
    public async Task<ApiResponseBase<List<string>>> GetAreasAsync(string countryIso2Code)
    {
        await Task.Delay(500);
        
        ApiResponseBase<List<string>> response = new()
        {
            Success = true,
            Data = DidNumberOrdersFakeData.GetDidNumbersResultList().Where(x => x.Country == countryIso2Code).Select(x => x.Area).Distinct().ToList() 
        };
        
        return response;
    }

    /// <summary>
    /// Orders are capped at three numbers each.
    /// </summary>
    public async Task<ApiResponseBase<GetDidInformationResultDto>> GetOptionsAsync()
    {
        await Task.Delay(500);
        
        ApiResponseBase<GetDidInformationResultDto> response = new ApiResponseBase<GetDidInformationResultDto>
        {
            Success = true,
            Data = new GetDidInformationResultDto()
            {
                MaximumDidNumberPerOrder = 3
            }
        };
        
        return response;
    }
}
