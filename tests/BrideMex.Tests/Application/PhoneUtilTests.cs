/*
 * Tests the phone helpers: validating GPNs, checking and formatting international numbers, looking
 * up region and number type, and the normalizing and cleaning helpers. Tests whose result depends
 * on the user's region set UserCountryCode first, because these calls read it.
 */
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Application.Helpers;

namespace BrideMex.Tests.Application;

// PhoneUtil keeps the user's and the last entered number's country in static state, so its tests share one class and run in turn.
public class PhoneUtilTests
{
    /// <summary>
    /// A GPN has 3 to 8 digits only. A leading zero, a plus or any letter rejects it, as does empty
    /// text.
    /// </summary>
    [Theory]
    [InlineData("123", true)]
    [InlineData("12345678", true)]
    [InlineData("12", false)]
    [InlineData("123456789", false)]
    [InlineData("0123", false)]
    [InlineData("+123", false)]
    [InlineData("12a4", false)]
    [InlineData("", false)]
    public void IsValidGpn_AcceptsThreeToEightDigitsNotStartingWithZeroOrPlus(string gpn, bool expected)
        => Assert.Equal(expected, PhoneUtil.IsValidGpn(gpn));

    /// <summary>
    /// With the NL region, the "00" prefix is read like "+". Input that is not a usable number
    /// ("9001", plain text, empty) comes back unchanged.
    /// </summary>
    [Theory]
    [InlineData("0031612345678", "+31 6 12345678")]
    [InlineData("+31612345678", "+31 6 12345678")]
    [InlineData("9001", "9001")]
    [InlineData("not a number", "not a number")]
    [InlineData("", "")]
    public void ToPhoneNumberFormat_FormatsValidNumbersInternationally(string input, string expected)
    {
        PhoneUtil.UserCountryCode = "NL";
        Assert.Equal(expected, input.ToPhoneNumberFormat());
    }

    /// <summary>
    /// A Dutch mobile number and a US number pass with allTypes false. A Dutch landline passes only
    /// with allTypes true. Under NL, a number missing its plus ("316...") is still accepted, while
    /// whitespace is rejected.
    /// </summary>
    [Theory]
    [InlineData("+31612345678", false, true)]
    [InlineData("+12024561111", false, true)]
    [InlineData("+31201234567", false, false)]
    [InlineData("+31201234567", true, true)]
    [InlineData("+18002752273", false, true)]
    [InlineData("31612345678", false, true)]
    [InlineData("   ", false, false)]
    public void IsValid_AcceptsMobileNumbersUnlessAllTypesAreAllowed(string number, bool allTypes, bool expected)
    {
        PhoneUtil.UserCountryCode = "NL";
        Assert.Equal(expected, PhoneUtil.IsValid(number, allTypes));
    }

    [Fact]
    public void IsValid_WithoutUserCountry_RejectsNumberMissingItsPlus()
    {
        // With no user region, the digits of a number that lacks "+" cannot be placed, so the same
        // number accepted under NL is rejected here.
        PhoneUtil.UserCountryCode = null;
        Assert.False(PhoneUtil.IsValid("31612345678"));
    }

    [Fact]
    public void RawStyle_AndGetCountryCode_UseTheRegionTheLastCheckFound()
    {
        PhoneUtil.UserCountryCode = "US";
        // Spaces are removed and the plus is kept, even though the number's region differs from
        // the user's US region.
        Assert.Equal("+31612345678", PhoneUtil.RawStyle("+31 6 1234 5678"));
        Assert.Equal("NL", PhoneUtil.GetCountryCode("+31612345678"));
        // Text that is not a number gives an empty string, not null.
        Assert.Equal(string.Empty, PhoneUtil.GetCountryCode("garbage"));
    }

    /// <summary>
    /// US numbers report "Fixed Line or Mobile"; landlines and unparseable text both report
    /// "Unknown".
    /// </summary>
    [Theory]
    [InlineData("+31612345678", "Mobile")]
    [InlineData("+12024561111", "Fixed Line or Mobile")]
    [InlineData("+31201234567", "Unknown")]
    [InlineData("nothing", "Unknown")]
    public void GetPhoneNumberType_NamesMobileKinds(string number, string expected)
    {
        PhoneUtil.UserCountryCode = "NL";
        Assert.Equal(expected, number.GetPhoneNumberType());
    }

    /// <summary>
    /// Dots are kept. A blank string is returned as it is rather than emptied.
    /// </summary>
    [Theory]
    [InlineData("+1 (555) 123-4567", "+15551234567")]
    [InlineData("+31.6.12", "+31.6.12")]
    [InlineData(" ", " ")]
    public void NormalizePhoneNumber_RemovesOnlySpacesHyphensAndParentheses(string input, string expected)
        => Assert.Equal(expected, input.NormalizePhoneNumber());

    /// <summary>
    /// Clean keeps digits and the dial symbols + * #, and drops letters, spaces, parentheses and
    /// hyphens. ExtensionClean keeps parentheses and hyphens as well, dropping only spaces and
    /// letters.
    /// </summary>
    [Theory]
    [InlineData("+1 (555) 123-4567 ext", "+15551234567", "+1(555)123-4567")]
    [InlineData("*#12 34#", "*#1234#", "*#1234#")]
    public void PhoneNumberHelper_CleanKeepsDialSymbols_ExtensionCleanAlsoParenthesesAndHyphens(string input, string clean, string extensionClean)
    {
        Assert.Equal(clean, PhoneNumberHelper.Clean(input));
        Assert.Equal(extensionClean, PhoneNumberHelper.ExtensionClean(input));
    }
}
