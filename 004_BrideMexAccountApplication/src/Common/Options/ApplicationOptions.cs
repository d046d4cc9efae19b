/*
 * Holds settings whose Application value is ApplicationType.Ironwood unless configuration sets
 * another.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Application.Common.Options
{
    public class ApplicationOptions
    {
        public ApplicationType Application { get; set; } = ApplicationType.Ironwood;
    }
}
