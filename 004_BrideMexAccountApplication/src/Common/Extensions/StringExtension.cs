/*
 * String helpers for parsing enums and GUIDs, shortening text with an ellipsis, making random
 * alphanumeric strings, and checking email shape or the presence of letters.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace BrideMex.Account.Application.Common.Extensions
{
    [ExcludeFromCodeCoverage]
    public static class StringExtension
    {
        /// <summary>
        /// Parsing ignores case; unlike ToNullableEnum, a name that matches no member lets
        /// Enum.Parse's ArgumentException reach the caller.
        /// </summary>
        public static T ToEnum<T>(this string enumValue) where T : struct, Enum =>
            (T)Enum.Parse(typeof(T), enumValue, true);

        public static T? ToNullableEnum<T>(this string enumValue) where T : struct, Enum
        {
            // Blank input, or a name that matches no member, gives null instead of throwing.
            if (string.IsNullOrWhiteSpace(enumValue)) return null;

            try
            {
                return (T)Enum.Parse(typeof(T), enumValue, true);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        public static string MakeShortFromBegin(this string text, int length)
        {
            // Example: "abcdef" with length 3 gives "abc...". Blank text, or text at or under the
            // limit, comes back unchanged.
            return !string.IsNullOrWhiteSpace(text) && text.Length > length ? $"{text[..length]}..." : text;
        }
        public static string MakeShortFromEnd(this string text, int length)
        {
            return !string.IsNullOrWhiteSpace(text) && text.Length > length ? "..." + text[^length..] : text;
        }
        public static string MakeShortFromMiddle(this string text, int startLength, int endLength)
        {
            // Example: "abcdefgh" with 2 and 3 gives "ab...fgh". The ellipsis is added only when
            // the text is longer than both ends together.
            return string.IsNullOrWhiteSpace(text) || text.Length <= startLength + endLength
                ? text
                : text[..startLength] + "..." + text[^endLength..];
        }

        public static Guid ToGuid(this string str)
        {
            // Unparsable input yields Guid.Empty, because TryParse leaves the out value at its
            // default on failure.
            _ = Guid.TryParse(str, out Guid result);
            return result;
        }

        public static string GenerateRandomString(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            // Each of the length characters is picked on its own from the 62 allowed characters,
            // using the cryptographic RandomNumberGenerator.
            return new string(Enumerable.Repeat(chars, length).Select(s => s[RandomNumberGenerator.GetInt32(s.Length)]).ToArray());
        }

        public static bool IsValidEmailAddress(this string value)
        {
            const string pattern = @"^[\w-]+(\.[\w-]+)*@([\w-]+\.)+[a-zA-Z]{2,7}$";
            return Regex.IsMatch(value, pattern);
        }
        public static bool IsContainAlphabet(this string value)
        {
            return value.Any(char.IsLetter);
        }


    }
}
