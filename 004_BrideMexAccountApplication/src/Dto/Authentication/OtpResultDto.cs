/*
 * Groups a request count, a RateLimit instance created non-null by default, an integer Ttl and a
 * creation timestamp.
 */
using BrideMex.Account.Application.Common.Options;

namespace BrideMex.Account.Application.Dto.Authentication;

public class OtpResultDto
{
    public int RequestsCount { get; set; }
    public RateLimit RateLimit { get; set; } = new();
    public int Ttl { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
}
