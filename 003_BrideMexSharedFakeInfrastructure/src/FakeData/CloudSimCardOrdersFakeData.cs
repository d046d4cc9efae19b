/*
 * Serves fixed carrier price summaries and cloud SIM card numbers from two static lists.
 * GetCarriersSummary hands back the shared summary records, setting their fee currencies to MYR
 * when the original currency is not asked for. GetCloudSimCardNumbers first picks either the
 * shared card records or copies labelled MYR. It then narrows them by phone number using the
 * requested match type, then by country, then by carrier. Both methods read the same static lists
 * on every call, so anything a caller changes on a returned record is seen by later calls.
 */
using System;
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Application.Common.Utilities;

namespace BrideMex.Shared.FakeInfrastructure.FakeData;

public static class CloudSimCardOrdersFakeData
{
    /// <summary>
    /// One summary per country and carrier pair. Every fee here is already labelled MYR, so the
    /// relabelling in GetCarriersSummary leaves this data as it is. NumberRange is display text
    /// with x placeholders and is never used for matching.
    /// </summary>
    private static readonly List<GetCarrierSummaryResult> _carriersSummary =
    [
        new()
        {
            Country = "MY",
            Carrier = "Maxis",
            MonthlyFee = new MoneyModel
            {
                Value = 6111.10M,
                Currency = "MYR"
            },
            SmsFee = new MoneyModel
            {
                Value = 0.6000M,
                Currency = "MYR"
            },
            CallFee = new MoneyModel
            {
                Value = 0.6000M,
                Currency = "MYR"
            },
            NumberRange = "+60 1x-xxx xxxx"
        },
        new()
        {
            Country = "NL",
            Carrier = "KPN",
            MonthlyFee = new MoneyModel
            {
                Value = 302.5000M,
                Currency = "MYR"
            },
            SmsFee = new MoneyModel
            {
                Value = 3.0000M,
                Currency = "MYR"
            },
            CallFee = new MoneyModel
            {
                Value = 3.0000M,
                Currency = "MYR"
            },
            NumberRange = "+31 6 xxxx xxxx"
        },
       new()
        {
            Country = "NL",
            Carrier = "Vodafone",
            MonthlyFee = new MoneyModel
            {
                Value = 302.5000M,
                Currency = "MYR"
            },
            SmsFee = new MoneyModel
            {
                Value = 3.0000M,
                Currency = "MYR"
            },
            CallFee = new MoneyModel
            {
                Value = 3.0000M,
                Currency = "MYR"
            },
            NumberRange = "+31 6 xxxx xxxx"
        },
        new()
        {
            Country = "US",
            Carrier = "AT&T",
            MonthlyFee = new MoneyModel
            {
                Value = 275.0000M,
                Currency = "MYR"
            },
            SmsFee = new MoneyModel
            {
                Value = 2.7500M,
                Currency = "MYR"
            },
            CallFee = new MoneyModel
            {
                Value = 2.7500M,
                Currency = "MYR"
            },
            NumberRange = "+1 xxx xxx xxxx"
        }
    ];

    /// <summary>
    /// Currency follows the country (MYR, EUR, USD), but the fee amounts are the same on every
    /// record. Number keeps its spaces, and each number filter strips or normalizes the record's
    /// number before comparing.
    /// </summary>
    private static readonly List<GetCloudSimCardsResult> _cloudSimCards =
    [
        new GetCloudSimCardsResult
        {
            Id = Guid.Parse("A3CEF52C-C058-4896-9A60-D35ED8EA6E50"),
            Country = "MY",
            Carrier = "Maxis",
            Number = "+60 11 482 4145",
            SetupFee = 500.00M,
            MonthlyFee = 50.00M,
            SmsFee = 0.50M,
            CallFee = 0.50M,
            Currency = "MYR"
        },
        new GetCloudSimCardsResult
        {
            Id = Guid.Parse("A3CEF52C-C058-4896-9A60-D35ED8EA6E60"),
            Country = "NL",
            Carrier = "KPN",
            Number = "+31 71 482 4146",
            SetupFee = 500.00M,
            MonthlyFee = 50.00M,
            SmsFee = 0.50M,
            CallFee = 0.50M,
            Currency = "EUR"
        },
        new GetCloudSimCardsResult
        {
            Id = Guid.Parse("A3CEF52C-C058-4896-9A60-D35ED8EA6E61"),
            Country = "NL",
            Carrier = "KPN",
            Number = "+31 71 258 5098",
            SetupFee = 500.00M,
            MonthlyFee = 50.00M,
            SmsFee = 0.50M,
            CallFee = 0.50M,
            Currency = "EUR"
        },
        new GetCloudSimCardsResult
        {
            Id = Guid.Parse("A3CEF52C-C058-4896-9A60-D35ED8EA6E62"),
            Country = "NL",
            Carrier = "KPN",
            Number = "+31 71 753 3084",
            SetupFee = 500.00M,
            MonthlyFee = 50.00M,
            SmsFee = 0.50M,
            CallFee = 0.50M,
            Currency = "EUR"
        },
        new GetCloudSimCardsResult
        {
            Id = Guid.Parse("A3CEF52C-C058-4896-9A60-D35ED8EA6E63"),
            Country = "NL",
            Carrier = "KPN",
            Number = "+31 71 753 3085",
            SetupFee = 500.00M,
            MonthlyFee = 50.00M,
            SmsFee = 0.50M,
            CallFee = 0.50M,
            Currency = "EUR"
        },
        new GetCloudSimCardsResult
        {
            Id = Guid.Parse("A3CEF52C-C058-4896-9A60-D35ED8EA6E64"),
            Country = "NL",
            Carrier = "KPN",
            Number = "+31 71 753 3086",
            SetupFee = 500.00M,
            MonthlyFee = 50.00M,
            SmsFee = 0.50M,
            CallFee = 0.50M,
            Currency = "EUR"
        },
        new GetCloudSimCardsResult
        {
            Id = Guid.Parse("A3CEF52C-C058-4896-9A60-D35ED8EA6E65"),
            Country = "NL",
            Carrier = "KPN",
            Number = "+31 71 753 3087",
            SetupFee = 500.00M,
            MonthlyFee = 50.00M,
            SmsFee = 0.50M,
            CallFee = 0.50M,
            Currency = "EUR"
        },
        new GetCloudSimCardsResult
        {
            Id = Guid.Parse("A3CEF52C-C058-4896-9A60-D35ED8EA6E70"),
            Country = "US",
            Carrier = "AT&T",
            Number = "+1 71 753 3088",
            SetupFee = 500.00M,
            MonthlyFee = 50.00M,
            SmsFee = 0.50M,
            CallFee = 0.50M,
            Currency = "USD"
        }
    ];


    /// <summary>
    /// In both branches the returned records are the shared instances from _carriersSummary, not
    /// copies.
    /// </summary>
    public static List<GetCarrierSummaryResult> GetCarriersSummary(
          bool isOriginalCurrency
    )
    {
        List<GetCarrierSummaryResult> result = [];

        if (!isOriginalCurrency)
        {
            // Setting Currency writes to the shared MoneyModel objects, so the change stays for
            // later calls, including calls that ask for the original currency. The amounts are
            // left unconverted.
            foreach (var carrier in _carriersSummary)
            {
                carrier.MonthlyFee.Currency = "MYR";
                carrier.CallFee.Currency = "MYR";
                carrier.SmsFee.Currency = "MYR";
                result.Add(carrier);
            }
        }
        else
        {
            // Returns the static list itself, so adding or removing items through the result
            // changes the data that every later call sees.
            result = _carriersSummary;
        }

        return result;
    }

    public static List<GetCloudSimCardsResult> GetCloudSimCardNumbers(
        GetCloudSimCardsRequest request
    )
    {
        List<GetCloudSimCardsResult> result = [];

        // Copies of the records get Currency MYR, so the shared records keep their own; the fee
        // values are not converted.
        if (!request.OriginalCurrency)
        {
            foreach (var cloudSimcart in _cloudSimCards)
            {
                // Logo is copied too, although no static record sets it, so it keeps the type's
                // default.
                result.Add(new GetCloudSimCardsResult { Id = cloudSimcart.Id, Country = cloudSimcart.Country, Carrier = cloudSimcart.Carrier, Number = cloudSimcart.Number, Currency = "MYR", CallFee = cloudSimcart.CallFee, SmsFee = cloudSimcart.SmsFee, MonthlyFee = cloudSimcart.MonthlyFee, SetupFee = cloudSimcart.SetupFee, Logo = cloudSimcart.Logo });
            }
        }
        else
        {
            // The filters below build new lists, so the caller still gets a fresh list, but its
            // elements are the shared records.
            result = _cloudSimCards;
        }

        // A null, empty or whitespace-only number skips number filtering entirely.
        if (!string.IsNullOrWhiteSpace(request.Number))
        {
            switch (request.NumberFilterType)
            {
                // Exact and StartsWith normalize both sides and drop a leading "+", which the page
                // strips from what it sends.
                case FilterMatchType.Exact:
                    result = [.. result.Where(x => x.Number.NormalizePhoneNumber().TrimStart('+') == request.Number.NormalizePhoneNumber().TrimStart('+'))];
                    break;

                // Contains only strips spaces and keeps any '+'. For example, a request of "482
                // 41" becomes "48241" and matches "+60 11 482 4145" and "+31 71 482 4146".
                case FilterMatchType.Contains:
                    result = [.. result.Where(x => x.Number.Replace(" ", string.Empty).Contains(request.Number.Replace(" ", string.Empty)))];
                    break;

                case FilterMatchType.StartsWith:
                    result = [.. result.Where(x => x.Number.NormalizePhoneNumber().TrimStart('+').StartsWith(request.Number.NormalizePhoneNumber().TrimStart('+')))];
                    break;

                // Only the record side is normalized here. The request text is compared as sent,
                // with no spaces or '+' removed.
                case FilterMatchType.EndsWith:
                    result = [.. result.Where(x => x.Number.NormalizePhoneNumber().EndsWith(request.Number))];
                    break;

                // Any other match type leaves the list unfiltered by number.
                default:
                    break;
            }
        }

        // Country filtering is off when the requested list is empty or holds only blank entries.
        // Otherwise a record is kept only if its country code appears in the list as is, so ["NL"]
        // keeps the six NL cards.
        result = [.. result.Where(x => request.Country.All(string.IsNullOrWhiteSpace) || request.Country.Contains(x.Country))];
        // Carrier filtering is off only for an empty list. Unlike the country filter, blank
        // entries are not ignored, so a list holding just a blank string matches no record. Both
        // filters apply, so a record must pass each one.
        result = [.. result.Where(x => !request.Carrier.Any() || request.Carrier.Contains(x.Carrier))];

        return result;
    }
}
