/*
 * Supplies fixed sample data for callback features: per-number rate details, a user's linked phone
 * numbers and a phone book reply. The rate table and the phone book list are static fields built
 * once when the type is first used, while GetLinkedPhoneNumbers builds a new list on every call.
 * The phone book's first contact has two numbers that are also keys in the rate table, and the
 * second contact's numbers are not. Code that reads both therefore meets one number that has rate
 * details and one that does not.
 */
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Callback;
using BrideMex.Account.Domain.Models.LinkedPhoneNumber;

namespace BrideMex.Shared.FakeInfrastructure.FakeData;

public static class CallbackFakeData
{
    /// <summary>
    /// Keyed by the full number with its leading plus, and the default string comparer matches keys
    /// exactly, so a number written any other way finds no entry. The collection initializer adds
    /// each pair with Add, so a repeated key would throw when the type is initialised. In these
    /// entries mobiles cost 0.10 per minute with no area, and landlines cost 0.40 with an area.
    /// Every entry is billed in 30-second blocks, so one block at 0.10 per minute comes to 0.05.
    /// </summary>
    public static readonly Dictionary<string, CallbackInfoResponse?> CallBackInfoList = new()
    {
        {
            "+60121234567", new CallbackInfoResponse
            {
                RatePerMinute = 0.10m,
                InitialBlockInSeconds = 30,
                BillingBlockInSeconds = 30,
                NumberType = "Mobile", 
                GeographicArea = null,
                Carrier = "Maxis",
                CountryFlag = "MY"
            }
        },
        {
            "+31612345678", new CallbackInfoResponse
            {
                RatePerMinute = 0.40m,
                InitialBlockInSeconds = 30,
                BillingBlockInSeconds = 30,
                NumberType = "Landline", 
                GeographicArea = "Amsterdam",
                Carrier = "KPN",
                CountryFlag = "NL"
            }
        },
        {
            "+60121234561", new CallbackInfoResponse
            {
                RatePerMinute = 0.10m,
                InitialBlockInSeconds = 30,
                BillingBlockInSeconds = 30,
                NumberType = "Mobile", 
                GeographicArea = null,
                Carrier = "Celcom",
                CountryFlag = "MY"
            }
        },
        {
            "+60121234562", new CallbackInfoResponse
            {
                RatePerMinute = 0.10m,
                InitialBlockInSeconds = 30,
                BillingBlockInSeconds = 30,
                NumberType = "Mobile",
                GeographicArea = null,
                Carrier = "Celcom",
                CountryFlag = "MY"
            }
        },
        {
            "+60121234563", new CallbackInfoResponse
            {
                RatePerMinute = 0.10m,
                InitialBlockInSeconds = 30,
                BillingBlockInSeconds = 30,
                NumberType = "Mobile", 
                GeographicArea = null,
                Carrier = "Celcom",
                CountryFlag = "MY"
            }
        },
        {
            "+60121234564", new CallbackInfoResponse
            {
                RatePerMinute = 0.40m,
                InitialBlockInSeconds = 30,
                BillingBlockInSeconds = 30,
                NumberType = "Landline",
                GeographicArea = "Kuala Lumpur",
                Carrier = "Maxis", 
                CountryFlag = "MY"
            }
        },
        {
            "+60121234565", new CallbackInfoResponse
            {
                RatePerMinute = 0.40m,
                InitialBlockInSeconds = 30,
                BillingBlockInSeconds = 30,
                NumberType = "Landline",
                GeographicArea = "Kuala Lumpur",
                Carrier = "Maxis",
                CountryFlag = "MY"
            }
        },
        {
            "+60121234566", new CallbackInfoResponse
            {
                RatePerMinute = 0.40m,
                InitialBlockInSeconds = 30,
                BillingBlockInSeconds = 30,
                NumberType = "Landline",
                GeographicArea = "Kuala Lumpur",
                Carrier = "Maxis", 
                CountryFlag = "MY"
            }
        }
    };

    public static List<LinkedPhoneNumberModel> GetLinkedPhoneNumbers()
    {
        // A new list is built on each call, so a caller may change it without affecting later
        // calls. Exactly one entry is primary and current, with Order 1, and the other has Order
        // 2. Neither number is a key in CallBackInfoList.
        return new List<LinkedPhoneNumberModel>
        {
            new()
            {
                Id = 1,
                Number = "+12024561111",
                IsPrimary = true,
                IsCurrentPhone = true,
                Order = 1,
                Selector = "selector"
            },
            new()
            {
                Id = 2,
                Number = "+12024561234",
                IsPrimary = false,
                IsCurrentPhone = false,
                Order = 2,
                Selector = "selector"
            }
        };
    }

    /// <summary>
    /// Always reports success and wraps the static contact list in _phoneBookItems rather than
    /// building a list per call.
    /// </summary>
    public static ApiResponseBase<PhoneBookResponse> GetUserPhoneBookResponse()
    {
       return new ApiResponseBase<PhoneBookResponse>()
       {
           Success = true,
           Data = new PhoneBookResponse
           {
               PhoneBookItems = _phoneBookItems
           }
       };
    }

    /// <summary>
    /// Static field initialisers run before any static member of the type is used, so this field is
    /// set even though GetUserPhoneBookResponse is declared above it.
    /// </summary>
    private static readonly List<PhoneBookItem?> _phoneBookItems = new()
    {
        new PhoneBookItem()
        {
            FirstName = "John",
            LastName = "Doe",
            PhoneItems = new List<PhoneNumberItem?>
            {
                new PhoneNumberItem()
                {
                    // This number and the next one are keys in CallBackInfoList, as a Maxis mobile
                    // and a Celcom mobile.
                    Type = "Mobile",
                    Number = "+60121234567"
                },
                new PhoneNumberItem()
                {
                    Type = "Mobile",
                    Number = "+60121234561"
                }
            }
        },
        new PhoneBookItem()
        {
            FirstName = "Jane",
            LastName = "Doe",
            PhoneItems = new List<PhoneNumberItem?>
            {
                new PhoneNumberItem()
                {
                    // Neither of this contact's numbers has an entry in CallBackInfoList.
                    Type = "Work",
                    Number = "+10121234567"
                },
                new PhoneNumberItem()
                {
                    Type = "Home",
                    Number = "+10111234567"
                }
            }
        }
    };
}
