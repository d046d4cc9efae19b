namespace BrideMex.Account.Application.Common.Options;

/// <summary>
/// How many OTP requests are allowed in a period, and the least time between two.
/// </summary>
public class RateLimit
{
    public int Count { get; set; }
    public int Period { get; set; }
    public int MinimumInterval { get; set; }
}
