/*
 * Picks an environment from a base address by case-insensitive substring tests, checked in the
 * order localhost, "pt", "dev". The first match wins, and a null address or one with no match
 * counts as Production.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Shared.Infrastructure.Extensions
{
    public static class BaseAddressExtension
    {
        public static EnvironmentType GetEnvironment(this string baseAddress)
        {
            if (baseAddress != null)
            {
                if (baseAddress.Contains("localhost", StringComparison.OrdinalIgnoreCase))
                    return EnvironmentType.Local;
                // A substring match anywhere in the address counts, whether in the host, the path
                // or the query.
                if (baseAddress.Contains("pt", StringComparison.OrdinalIgnoreCase))
                    return EnvironmentType.Preproduction;
                if (baseAddress.Contains("dev", StringComparison.OrdinalIgnoreCase))
                    return EnvironmentType.Development;
            }
            return EnvironmentType.Production;
        }
    }
}
