/*
 * Tests the string helpers for initials, name format, extension ranges, kebab case, dial-pad input
 * and extensions taken from a GPN.
 */
using BrideMex.Account.Application.Common.Utilities;

namespace BrideMex.Tests.Application;

public class StringUtilTests
{
    /// <summary>
    /// Only the first and last words count: "Mary Ann Lee" gives "ML". A trailing space does not
    /// add a second initial, and empty text gives empty initials.
    /// </summary>
    [Theory]
    [InlineData("Mary Ann Lee", "ML")]
    [InlineData("Mary", "M")]
    [InlineData("Ann ", "A")]
    [InlineData("", "")]
    public void GetInitials_TakesFirstAndLastNames(string name, string expected)
        => Assert.Equal(expected, StringUtil.GetInitials(name));

    /// <summary>
    /// "123 456" has initials "14" with no letter, so it fails the name check.
    /// </summary>
    [Theory]
    [InlineData("Mary", true)]
    [InlineData("123 456", false)]
    public void IsValidNameFormat_NeedsALetterInTheInitials(string name, bool expected)
        => Assert.Equal(expected, name.IsValidNameFormat());

    [Fact]
    public void ExtractExtensionRange_SplitsOnTilde()
    {
        // Both sides of "~" are parsed as unsigned numbers.
        Assert.Equal((200u, 206u), StringUtil.ExtractExtensionRange("200~206"));
        Assert.Equal("1", StringUtil.ExtractExtensionRangeDigit("007~099"));
        // Without a "~" there is no second part, and the index into the split throws.
        Assert.Throws<IndexOutOfRangeException>(() => StringUtil.ExtractExtensionRange("200"));
    }

    [Fact]
    public void ConvertPascalCaseToKebabCase_HyphensEachCapital()
        => Assert.Equal("http-status-code", StringUtil.ConvertPascalCaseToKebabCase("HttpStatusCode"));

    /// <summary>
    /// Only digits, * , # and + make a valid button, so "(12)-3" fails. GetNumericCharacters keeps
    /// those symbols plus parentheses and hyphens, and drops letters and spaces, so "a1 b2" gives
    /// "12".
    /// </summary>
    [Theory]
    [InlineData("+1*#9", true, "+1*#9")]
    [InlineData("(12)-3", false, "(12)-3")]
    [InlineData("a1 b2", false, "12")]
    public void DialPad_ButtonsTakeDigitsStarHashPlus_NumbersAlsoParenthesesAndHyphens(string value, bool button, string numeric)
    {
        Assert.Equal(button, StringUtil.IsValidDialPadButton(value));
        Assert.Equal(numeric, StringUtil.GetNumericCharacters(value));
    }

    /// <summary>
    /// Text with no dot comes back whole.
    /// </summary>
    [Theory]
    [InlineData("201.3", "201")]
    [InlineData("201", "201")]
    public void ExtractExtension_TakesTheTextBeforeTheFirstDot(string gpn, string expected)
        => Assert.Equal(expected, gpn.ExtractExtension());
}
