/*
 * Formats money amounts by combining two cultures. The symbol and decimal digits come from the
 * culture looked up by currency code, and the decimal and group separators come from the culture
 * looked up by the user's culture name. The nullable-decimal and MoneyModel overloads both forward
 * to the decimal overload.
 */
using System.Globalization;
using BrideMex.Account.Domain.Models;

namespace BrideMex.Account.Application.Common.Utilities
{
    public static class CurrencyUtil
    {
        public static string ToFormattedString(this decimal amount, string currencyCode, string cultureName, bool hasSymbol = true)
        {
            string toFormattedString;
            try
            {
                var persianCulture = CultureUtil.GetByCurrencyCode(currencyCode);
                var userCulture = CultureUtil.GetByName(cultureName);

                if (persianCulture is null || userCulture is null)
                {
                    // When either lookup gives null, the amount is cut to two decimals without a
                    // symbol or group separators. For example, 12.349 becomes "12.34", printed
                    // with the current culture's decimal separator.
                    amount = Math.Round(amount, 2, MidpointRounding.ToZero);
                    toFormattedString = amount.ToString("0.##");
                }
                else
                {
                    // An empty name gives an invariant-based culture whose NumberFormat can be
                    // edited. CurrencyPositivePattern 2 places the symbol before the number with a
                    // space between them.
                    var finalCulture = new CultureInfo(string.Empty)
                    {
                        NumberFormat =
                        {
                           CurrencySymbol = persianCulture.NumberFormat.CurrencySymbol,
                           CurrencyDecimalDigits = persianCulture.NumberFormat.CurrencyDecimalDigits,
                           CurrencyDecimalSeparator = userCulture.NumberFormat.CurrencyDecimalSeparator,
                           CurrencyGroupSeparator = userCulture.NumberFormat.CurrencyGroupSeparator,
                           CurrencyPositivePattern = 2
                        }
                    };

                    // Truncating toward zero first stops the format from rounding up. With 2
                    // digits, 9.999 prints as 9.99, not 10.00. The format string is "C" or "N"
                    // plus the digit count, for example "C2".
                    amount = Math.Round(amount, persianCulture.NumberFormat.CurrencyDecimalDigits, MidpointRounding.ToZero);
                    toFormattedString = amount.ToString((hasSymbol ? "C" : "N") + finalCulture.NumberFormat.CurrencyDecimalDigits, finalCulture);
                }

            }
            catch
            {
                // Any exception from the lookups or formatting yields an empty string instead of
                // propagating.
                toFormattedString = string.Empty;
            }


            return toFormattedString;
        }

        public static string ToFormattedString(this decimal? amount, string currencyCode, string userCulture, bool hasSymbol = true)
        {
            // A null amount is formatted as zero.
            return (amount ?? 0).ToFormattedString(currencyCode, userCulture, hasSymbol);
        }

        public static string ToFormattedString(this MoneyModel money, string cultureName, bool hasSymbol = true)
        {
            // A null MoneyModel yields an empty string.
            return money is not null ? money.Value.ToFormattedString(money.Currency, cultureName, hasSymbol) : string.Empty;
        }
    }
}
