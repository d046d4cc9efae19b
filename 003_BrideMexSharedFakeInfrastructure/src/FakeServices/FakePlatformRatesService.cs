/*
 * Answers call-rate and callback-rate queries from in-memory sample tables. Rate lists are built
 * by country code and by exact phone-number lookup. When USD is requested, each entry is replaced
 * by a copy with its rate divided by 4. Every rate-list result is marked successful, even when it
 * is empty. Callback lookups strip formatting characters from the number first and report failure
 * when the number is not found.
 */
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CallRate;
using BrideMex.Account.Application.Services;
using BrideMex.Shared.FakeInfrastructure.FakeData;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.Callback;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakePlatformRatesService : IPlatformRatesService
{
    public Task<ApiResponseBase<List<CallRateModel>>> GetCallRateList(string country, string phoneNumber, string currency)
    {
        var targetList = new List<CallRateModel>();

        // A blank country leaves the list empty rather than matching every item. A non-blank
        // country replaces the list with the items whose CountryCode equals it exactly.
        if (!string.IsNullOrWhiteSpace(country))
        {
            targetList = CallRateFakeData.CallRateItems.Where(item => item.CountryCode == country).ToList();
        }

        if (!string.IsNullOrWhiteSpace(phoneNumber))
        {
            // The entry for a known number is appended after any country matches, and an unknown
            // number adds nothing.
            if (CallRateFakeData.CallRateDestinations.TryGetValue(phoneNumber, out var callRateItem))
            {
                targetList.Add(callRateItem);
            }
        }

        // The comparison is exact and case-sensitive, so "usd" or any other currency returns the
        // sample rates unchanged.
        if (currency == "USD")
        {
            targetList = targetList.Select(InUsd).ToList();
        }

        var result = new ApiResponseBase<List<CallRateModel>>
        {
            Data = targetList,
            Success = true,
        };
        return Task.FromResult(result);
    }

    public Task<ApiResponseBase<List<CallRateModel>>> GetCallRateListByNumbers(List<string> phoneNumberList, string currency)
    {
        var targetList = new List<CallRateModel>();
        // Blank numbers and numbers missing from the table are skipped silently, so the result
        // keeps input order but may be shorter than the input.
        foreach (var phoneNumber in phoneNumberList)
        {
            if (!string.IsNullOrWhiteSpace(phoneNumber) && CallRateFakeData.CallRateDestinations.TryGetValue(phoneNumber, out var callRateItem))
            {
                targetList.Add(callRateItem);
            }
        }

        if (currency == "USD")
        {
            targetList = targetList.Select(InUsd).ToList();
        }

        var result = new ApiResponseBase<List<CallRateModel>>
        {
            Data = targetList,
            Success = true,
        };
        return Task.FromResult(result);
    }

    /// <summary>
    /// A copy of the sample rate divided by 4, so the shared sample data stays as it is.
    /// </summary>
    private static CallRateModel InUsd(CallRateModel item) => new()
    {
        Country = item.Country, CountryCode = item.CountryCode, Carrier = item.Carrier, Area = item.Area,
        Rate = item.Rate / 4.0M, InitialBlock = item.InitialBlock, BillingBlock = item.BillingBlock,
        Gpn = item.Gpn, Number = item.Number, NumberType = item.NumberType,
    };

    public async Task<ApiResponseBase<CallbackInfoResponse>> GetCallbackRateAsync(CallbackInfoRequest request)
    {
        // Spaces, hyphens and parentheses are removed, so "(55) 123-4567" is looked up as
        // "551234567". Other characters, such as "+" or dots, are kept and must match the table as
        // they are.
        var phoneNumber = request.PhoneNumber.Replace(" ", string.Empty);
        phoneNumber = phoneNumber.Replace("-", string.Empty);
        phoneNumber = phoneNumber.Replace("(", string.Empty);
        phoneNumber = phoneNumber.Replace(")", string.Empty);
        if(CallbackFakeData.CallBackInfoList.TryGetValue(phoneNumber, out var callbackInfo))
        {
            var result = new ApiResponseBase<CallbackInfoResponse>
            {
                Data = callbackInfo,
                Success = true,
            };
            return await Task.FromResult(result);
        }

        // An unknown number yields a failed response that carries neither data nor an error
        // object.
        var failedResult = new ApiResponseBase<CallbackInfoResponse>
        {
            Success = false,
        };
        return await Task.FromResult(failedResult);
    }
}
