/*
 * Tests the general-purpose extensions: time strings from second counts, parsing enums by name,
 * shortening text, checking e-mail format, turning text into a Guid, and reading enum
 * descriptions. Each test feeds edge values such as unknown names, blanks and undefined enum
 * numbers, so it pins down how each extension behaves at its limits.
 */
using System.ComponentModel;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Tests.Application;

public class ExtensionTests
{
    /// <summary>
    /// One member has a Description attribute and one has none, so both branches of the description
    /// lookup are exercised.
    /// </summary>
    private enum Described
    {
        [Description("First one")] First,
        Second
    }

    /// <summary>
    /// Worked row: 100180 s is 1 day (86400), leaving 13780 s, which is 3 h (10800), leaving 2980
    /// s, which is 49 min (2940), leaving 40 s. That gives "1:03:49:40". The day count is not
    /// padded, while the other parts are padded to two digits.
    /// </summary>
    [Theory]
    [InlineData(46, "00:46")]
    [InlineData(626, "10:26")]
    [InlineData(3626, "01:00:26")]
    [InlineData(100180, "1:03:49:40")]
    public void ToTimeString_ShowsHoursAndDaysOnlyWhenReached(int seconds, string expected)
    {
        Assert.Equal(expected, seconds.ToTimeString());
        // The uint overload must give exactly the same text as the int one.
        Assert.Equal(expected, ((uint)seconds).ToTimeString());
    }

    [Fact]
    public void ToEnum_IgnoresCase_UnknownThrows()
    {
        // Name matching ignores case: "verifiedkyc" finds VerifiedKyc.
        Assert.Equal(KycType.VerifiedKyc, "verifiedkyc".ToEnum<KycType>());
        Assert.Throws<ArgumentException>(() => "nope".ToEnum<KycType>());
    }

    [Theory]
    [InlineData("Approved", KycType.Approved)]
    [InlineData("nope", null)]
    [InlineData(" ", null)]
    [InlineData("99", (KycType)99)]
    public void ToNullableEnum_GivesNullForBlankOrUnknownNames(string value, KycType? expected)
        => Assert.Equal(expected, value.ToNullableEnum<KycType>());

    /// <summary>
    /// "abcdefgh" keeps 3 characters at the chosen end, or 2 and 2 for the middle. "abc" is not
    /// longer than 3, so every variant returns it unchanged.
    /// </summary>
    [Theory]
    [InlineData("abcdefgh", "abc...", "...fgh", "ab...gh")]
    [InlineData("abc", "abc", "abc", "abc")]
    public void MakeShort_CutsOnlyTextLongerThanAsked(string text, string begin, string end, string middle)
    {
        Assert.Equal(begin, text.MakeShortFromBegin(3));
        Assert.Equal(end, text.MakeShortFromEnd(3));
        Assert.Equal(middle, text.MakeShortFromMiddle(2, 2));
    }

    /// <summary>
    /// Non-ASCII letters in the local part pass. The domain needs a dot and a final part of 2 to 7
    /// letters, so "abcdefgh" (8) fails. A space anywhere fails.
    /// </summary>
    [Theory]
    [InlineData("john.doe@mail.example", true)]
    [InlineData("jöhn_d@mail.co", true)]
    [InlineData("john@mail", false)]
    [InlineData("john@mail.abcdefgh", false)]
    [InlineData("john doe@mail.com", false)]
    public void IsValidEmailAddress_NeedsADomainEndingInTwoToSevenLetters(string email, bool expected)
        => Assert.Equal(expected, email.IsValidEmailAddress());

    [Fact]
    public void ToGuid_GivesEmptyForText_RandomStringHasTheLengthAsked()
    {
        var id = Guid.NewGuid();
        Assert.Equal(id, id.ToString().ToGuid());
        // Text that is not a Guid gives Guid.Empty instead of throwing.
        Assert.Equal(Guid.Empty, "x".ToGuid());
        // The random string must hold only ASCII letters and digits, and exactly the length asked
        // for.
        Assert.Matches("^[A-Za-z0-9]{12}$", StringExtension.GenerateRandomString(12));
    }

    [Fact]
    public void Descriptions_ComeFromTheAttributeElseTheLowercaseName()
    {
        Assert.Equal("First one", Described.First.ToDescriptionString());
        Assert.Equal("second", Described.Second.ToDescriptionString());
        // A value with no defined member gives an empty string.
        Assert.Equal(string.Empty, ((Described)7).ToDescriptionString());
        // For a member with no attribute, ToDisplayString gives the same lowercase name.
        Assert.Equal("second", Described.Second.ToDisplayString());
    }
}
