/*
 * Holds a provider name and a target country, both empty strings by default.
 */
namespace BrideMex.Account.Application.Dto.VirtualNumber
{
    public class ProviderDto
    {
        public string Name { get; set; } = string.Empty;

        public string TargetCountry { get; set; } = string.Empty;
    }
}
