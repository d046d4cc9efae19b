/*
 * Tests the OTP rules for when a code may be checked, whether this is the last try or the last
 * request of the day, and when the countdown has run out. All code lengths here are 4.
 */
using BrideMex.Account.Application.Common.Utilities;

namespace BrideMex.Tests.Application;

public class OtpUtilTests
{
    /// <summary>
    /// Spaces inside the code are ignored ("12 34" passes), but a blank or shorter code fails. The
    /// try count may equal the limit (3 of 3) but not exceed it. Zero seconds left already fails.
    /// </summary>
    [Theory]
    [InlineData("1234", 1, 3, 60, true)]
    [InlineData("12 34", 1, 3, 60, true)]
    [InlineData("123", 1, 3, 60, false)]
    [InlineData(" ", 1, 3, 60, false)]
    [InlineData("1234", 3, 3, 60, true)]
    [InlineData("1234", 4, 3, 60, false)]
    [InlineData("1234", 1, 3, 0, false)]
    public void IsValid_NeedsTheLengthSentAnAllowedTryAndTimeLeft(string otp, int tries, int limit, int seconds, bool expected)
        => Assert.Equal(expected, OtpUtil.IsValid(otp, 4, tries, limit, TimeSpan.FromSeconds(seconds)));

    /// <summary>
    /// Worked rows: with 0 remaining, 3 allowed failures and 2 of 3 tries used, it is the last try.
    /// Once tries reach the limit (3 of 3), it becomes the last request of the day instead. One
    /// remaining attempt, or a zero failure limit, gives neither.
    /// </summary>
    [Theory]
    [InlineData(0, 3, 2, 3, true, false)]
    [InlineData(0, 3, 3, 3, false, true)]
    [InlineData(1, 3, 2, 3, false, false)]
    [InlineData(0, 0, 2, 3, false, false)]
    public void LastTry_AndLastRequestOfTheDay_SplitOnTheTryLimit(int remaining, int maxFailed, int tries, int limit, bool lastTry, bool lastRequest)
    {
        Assert.Equal(lastTry, OtpUtil.IsLastOtpTry(remaining, maxFailed, tries, limit));
        Assert.Equal(lastRequest, OtpUtil.IsLastRequestOtpOnDay(remaining, maxFailed, tries, limit));
    }

    /// <summary>
    /// Negative time counts as stopped, the same as zero.
    /// </summary>
    [Theory]
    [InlineData(0, true)]
    [InlineData(-1, true)]
    [InlineData(1, false)]
    public void IsTimerStop_AtZeroOrBelow(int seconds, bool expected)
        => Assert.Equal(expected, OtpUtil.IsTimerStop(TimeSpan.FromSeconds(seconds)));
}
