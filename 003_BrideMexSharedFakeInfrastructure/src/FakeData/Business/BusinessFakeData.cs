/*
 * Serves fixed business data: a subdomain check against a two-entry list, one sample business, and
 * a fixed result for adding a business. None of the methods change state, so calls give the same
 * answer every time, except for the sample business's Id.
 */
using BrideMex.Account.Application.Dto.Business;
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Shared.FakeInfrastructure.FakeData.Business;

public static class BusinessFakeData
{
    private static readonly List<string> _businessOnboardingCurrentSubdomains = new()
    {
        "subdomain1",
        "subdomain2"
    };
    
    /// <summary>
    /// True only for an exact, case-sensitive match with one of the two listed subdomains; any
    /// other string, including one with different casing, gives false.
    /// </summary>
    public static bool IsAvailableSubdomain(string subdomain)
    {
        if (_businessOnboardingCurrentSubdomains.Contains(subdomain))
        {
            return true;
        }
        
        return false;
    }

    public static IEnumerable<BusinessInfoDto> GetBusinesses()
    {
        return new List<BusinessInfoDto>
        {
            new()
            {
                // A new Guid on each call, so two calls to GetBusinesses never return the same
                // business Id.
                Id = Guid.NewGuid(),
                Name = "Abc, BV",
                RegistrationNumber = "1234567890",
                TaxIdentifier = "NL123456789B01",
                Country = CountryIso2.Netherlands,
                Subdomain = "abc-llc.bridemex.example",
                ExtensionRange = "101~199",
            }
        };
    }

    public static BusinessResultDto AddBusiness()
    {
        return new BusinessResultDto
        {
            BusinessId = new Guid("3fa85f64-5717-4562-b3fc-2c963f66afa6"),
            FreeSubscriptionId = Guid.Empty,
            FreeUserCount = 0
        };
    }
}
