/*
 * Supplies a fixed set of eight DID number offers as sample data. Its one method builds the list
 * fresh on each call and applies no filtering or currency handling, so callers receive every
 * record every time.
 */
using BrideMex.Account.Application.Dto.VirtualNumber;

namespace BrideMex.Shared.FakeInfrastructure.FakeData;

public static class DidNumberOrdersFakeData
{
    /// <summary>
    /// Returns new objects on each call, so changes a caller makes to the list or its records do
    /// not carry over to later calls. The cloud SIM card data, by contrast, is served from shared
    /// static lists.
    /// </summary>
    public static List<DidNumbersResultDto> GetDidNumbersResultList()
    {
        // Every record has the same values: monthly fee 10.00, a three-month minimum, 1000 free
        // incoming minutes, 0.01 IncomingCallPerMinute and a 1.00 setup fee. Only Currency,
        // location and the SMS fields vary. The amounts are identical whatever the Currency, so
        // nothing here converts between currencies. Number is stored with a leading '+' and no
        // spaces.
        List<DidNumbersResultDto> result =
        [
           new DidNumbersResultDto
            {
                // Ids run from 1 to 8 in list order. Records 1 and 2 are NL numbers priced in USD,
                // 3 and 4 are MY in MYR, 5 and 6 are NL in EUR, and 7 and 8 are US in USD, so
                // country alone does not decide Currency. Area is plain text set per record, not
                // derived from the number. Only records 7 and 8 set SmsSupport to true, with an
                // IncomingSmsFee of 0.10; the rest pair false with 0.00.
                Id = 1,
                Number = "+31104081775",
                Country = "NL",
                Area = "Amsterdam",
                MonthlyFee = 10.00M,
                MinimumMonth = 3,
                MonthlyFreeIncomingCallMinutes = 1000,
                IncomingCallPerMinute = 0.01M,
                Currency = "USD",
                SmsSupport = false,
                IncomingSmsFee = 0.00M,
                SetupFee = 1.00M
            },
            new DidNumbersResultDto
            {
                Id = 2,
                Number = "+31620874518",
                Country = "NL",
                Area = "Amsterdam",
                MonthlyFee = 10.00M,
                MinimumMonth = 3,
                MonthlyFreeIncomingCallMinutes = 1000,
                IncomingCallPerMinute = 0.01M,
                Currency = "USD",
                SmsSupport = false,
                IncomingSmsFee = 0.00M,
                SetupFee = 1.00M
            },
            // Malaysia - MYR currency
            new DidNumbersResultDto
            {
                Id = 3,
                Number = "+60327271111",
                Country = "MY",
                Area = "Kuala Lumpur",
                MonthlyFee = 10.00M,
                MinimumMonth = 3,
                MonthlyFreeIncomingCallMinutes = 1000,
                IncomingCallPerMinute = 0.01M,
                Currency = "MYR",
                SmsSupport = false,
                IncomingSmsFee = 0.00M,
                SetupFee = 1.00M
            },
            new DidNumbersResultDto
            {
                Id = 4,
                Number = "+60327271112",
                Country = "MY",
                Area = "Kuala Lumpur",
                MonthlyFee = 10.00M,
                MinimumMonth = 3,
                MonthlyFreeIncomingCallMinutes = 1000,
                IncomingCallPerMinute = 0.01M,
                Currency = "MYR",
                SmsSupport = false,
                IncomingSmsFee = 0.00M,
                SetupFee = 1.00M
            },
            // Netherlands - EUR currency
            new DidNumbersResultDto
            {
                Id = 5,
                Number = "+31208877665",
                Country = "NL",
                Area = "Amsterdam",
                MonthlyFee = 10.00M,
                MinimumMonth = 3,
                MonthlyFreeIncomingCallMinutes = 1000,
                IncomingCallPerMinute = 0.01M,
                Currency = "EUR",
                SmsSupport = false,
                IncomingSmsFee = 0.00M,
                SetupFee = 1.00M
            },
            new DidNumbersResultDto
            {
                Id = 6,
                Number = "+31108877665",
                Country = "NL",
                Area = "Amsterdam",
                MonthlyFee = 10.00M,
                MinimumMonth = 3,
                MonthlyFreeIncomingCallMinutes = 1000,
                IncomingCallPerMinute = 0.01M,
                Currency = "EUR",
                SmsSupport = false,
                IncomingSmsFee = 0.00M,
                SetupFee = 1.00M
            },
            // United States - USD currency (with SMS support)
            new DidNumbersResultDto
            {
                Id = 7,
                Number = "+12128184321",
                Country = "US",
                Area = "New York",
                MonthlyFee = 10.00M,
                MinimumMonth = 3,
                MonthlyFreeIncomingCallMinutes = 1000,
                IncomingCallPerMinute = 0.01M,
                Currency = "USD",
                SmsSupport = true,
                IncomingSmsFee = 0.10M,
                SetupFee = 1.00M
            },
            new DidNumbersResultDto
            {
                Id = 8,
                Number = "+18188184321",
                Country = "US",
                Area = "New York",
                MonthlyFee = 10.00M,
                MinimumMonth = 3,
                MonthlyFreeIncomingCallMinutes = 1000,
                IncomingCallPerMinute = 0.01M,
                Currency = "USD",
                SmsSupport = true,
                IncomingSmsFee = 0.10M,
                SetupFee = 1.00M
            },
        ];
        // The list is returned in its declared order, unsorted and unfiltered.
        return result;
    }
}
