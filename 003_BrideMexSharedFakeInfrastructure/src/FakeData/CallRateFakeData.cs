/*
 * Provides two fixed sets of call rates as static fields. One maps a full destination number to
 * its rate, and the other lists rate rows by country, carrier and area. Both belong to the type,
 * so their contents are shared for the life of the process.
 */
using BrideMex.Account.Domain.Models.CallRate;

namespace BrideMex.Shared.FakeInfrastructure.FakeData;

public static class CallRateFakeData
{
    /// <summary>
    /// A lookup needs the exact key string, leading "+" included. For example, "60123456789"
    /// without the plus finds nothing.
    /// </summary>
    public static readonly Dictionary<string, CallRateModel> CallRateDestinations =
        new()
        {
            { "+60123456789", new CallRateModel()
                {
                    Country = "Malaysia",
                    CountryCode = "MY",
                    Carrier = "Fixed",
                    Area = "Other",
                    Rate = 0.60m,
                    InitialBlock = 10,
                    BillingBlock = 10
                }
            },
            { "+12024561111", new CallRateModel()
                {
                    Country = "United States",
                    CountryCode = "US",
                    Carrier = "Fixed",
                    Area = "Other",
                    Rate = 0.55m,
                    InitialBlock = 10,
                    BillingBlock = 10
                }
            }
        };

    /// <summary>
    /// Readonly stops the field from being reassigned, but the list and its items can still be
    /// changed by any code that uses them.
    /// </summary>
    public static readonly List<CallRateModel> CallRateItems =
    [
        new CallRateModel
        {
            // Area packs several area names into one comma-separated string. Malaysia Mobile
            // appears in two rows with different rates, 0.06 and 0.10.
            Country = "Malaysia",
            CountryCode = "MY",
            Carrier = "Fixed",
            Area = "Other, East Coast, Kuala Lumpur, Penang",
            Rate = 0.08m,
            InitialBlock = 30,
            BillingBlock = 10
        },
        new CallRateModel
        {
            Country = "Malaysia",
            CountryCode = "MY",
            Carrier = "Mobile",
            Area = "Other, Altel, Baraka, Celcom, Clixter",
            Rate = 0.06m,
            InitialBlock = 30,
            BillingBlock = 10
        },
        new CallRateModel
        {
            Country = "Malaysia",
            CountryCode = "MY",
            Carrier = "Mobile",
            Area = "Digi, Maxis",
            Rate = 0.10m,
            InitialBlock = 30,
            BillingBlock = 10
        }
    ];
}
