/*
 * Tests the currency formatting extensions on decimals and on MoneyModel. The amount is cut to two
 * decimals rather than rounded. Group and decimal separators follow the user's culture. The
 * currency symbol goes in front with a space only when asked for. An unknown currency code or
 * culture gives a bare number without a symbol.
 */
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Domain.Models;

namespace BrideMex.Tests.Application;

public class CurrencyUtilTests
{
    /// <summary>
    /// Worked rows: 9.999 gives "$ 9.99", so the third digit is dropped, not rounded up to 10.00.
    /// With de-DE, 1234.5 swaps the separators and is padded to two digits, giving "1.234,50".
    /// "ZZZ" and "zz-ZZ" both fall back to a plain "12.34".
    /// </summary>
    [Theory]
    [InlineData(1234.567, "USD", "en-US", true, "$ 1,234.56")]
    [InlineData(9.999, "USD", "en-US", true, "$ 9.99")]
    [InlineData(1234.5, "USD", "de-DE", true, "$ 1.234,50")]
    [InlineData(1234.567, "USD", "en-US", false, "1,234.56")]
    [InlineData(12.349, "ZZZ", "en-US", true, "12.34")]
    [InlineData(12.349, "USD", "zz-ZZ", true, "12.34")]
    public void ToFormattedString_TruncatesToTheCurrencyDigitsWithTheUserSeparators(decimal amount, string currency, string culture, bool symbol, string expected)
        => Assert.Equal(expected, amount.ToFormattedString(currency, culture, symbol));

    [Fact]
    public void ToFormattedString_NullAmountIsZero_NullMoneyIsEmpty()
    {
        Assert.Equal("$ 0.00", ((decimal?)null).ToFormattedString("USD", "en-US"));
        // A MoneyModel formats its own Value and Currency, so only the culture is passed in.
        Assert.Equal("$ 5.00", new MoneyModel { Value = 5, Currency = "USD" }.ToFormattedString("en-US"));
        // An extension method may be called on a null receiver, and the null model must give an
        // empty string, not "$ 0.00" and not an exception.
        Assert.Equal(string.Empty, ((MoneyModel)null!).ToFormattedString("en-US"));
    }
}
