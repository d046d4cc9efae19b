/*
 * Returns fixed user details: a balance, a name and a geo-IP result. Each call builds a new
 * object.
 */
using BrideMex.Account.Domain.Models;
using BrideMex.Account.Domain.Models.Dashboard;
using BrideMex.Account.Domain.Models.Profile;

namespace BrideMex.Shared.FakeInfrastructure.FakeData;

public static class UserInfoFakeData
{
    /// <summary>
    /// Base and user amounts are equal, both 10.00 USD, which matches the exchange rate of 1.00.
    /// </summary>
    public static BalanceModel GetBalanceModel() => new()
    {
        Base = new MoneyModel
        {
            Currency = "USD",
            Value = 10.00m
        },
        User = new MoneyModel
        {
            Currency = "USD",
            Value = 10.00m
        },
        ExchangeRate = 1.00m
    };

    public static ProfileInfoResponse GetUserProfileInfo() => new()
    {
        FirstName = "John",
        LastName = "Doe"
    };

    /// <summary>
    /// The constructor takes positional arguments, which are named here so each value stays tied to
    /// its parameter.
    /// </summary>
    public static UserGeoIpModel GetUserGeoIp()
        => new(
            firstNumberTemplateCode: "USD",
            countryCode: "US",
            countryName: "United States",
            countryCallingCode: "+1");
}
