using System.Text.RegularExpressions;
using BrideMex.Account.Application.Common.Extensions;

namespace BrideMex.Account.Application.Common.Utilities
{
    public static partial class StringUtil
    {
        /// <returns>
        /// For a given name string, returns extracted initials, if the name contains more than 1 name seperated by space
        /// </returns>
        public static string GetInitials(string name)
        {
            if (string.IsNullOrEmpty(name)) return string.Empty;

            string initial = string.Empty;
            // Splits on single spaces only, so a leading, trailing or doubled space produces an
            // empty token.
            string[] names = name.Split(' ');

            try
            {
                if (names.Length > 0)
                {
                    // Takes the first letters of the first and last tokens: "Mary Ann Lee" gives
                    // "ML". An empty token throws, and whatever was built so far is returned, so
                    // "Ann " gives "A".
                    initial += names[0][0];
                    if (names.Length > 1)
                        initial += names[^1][0];
                }
            }
            catch (IndexOutOfRangeException ex)
            {
                Console.WriteLine("Error extracting initials: " + ex.Message);
            }

            return initial;
        }

        /// <summary>
        /// True only when every character is a digit, *, # or +. An empty string counts as valid.
        /// </summary>
        public static bool IsValidDialPadButton(string buttonValue) => !DailPadButtonsRegex().IsMatch(buttonValue);

        public static string GetNumericCharacters(string value)
        {
            // Keeps digits and * # + ( ) -, so dial symbols survive.
            return !string.IsNullOrEmpty(value) ? DialpadRegex().Replace(value, string.Empty) : string.Empty;
        }

        public static string ConvertPascalCaseToKebabCase(string value)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;

            // "HttpStatusCode" becomes "http-status-code". Each capital after the first gets its
            // own hyphen: "ABc" becomes "a-bc".
            return string.Concat(value.Select((x, i) => i > 0 && char.IsUpper(x) ? "-" + x : x.ToString())).ToLower();
        }

        /// <param name="range">such as 200~206</param>
        /// <returns>
        /// For a extension rane string 200~206, returns tuple including mix and max numbers
        /// </returns>
        public static (uint minExtension, uint maxExtension) ExtractExtensionRange(string range)
        {
            //range = 200~206
            var extensions = range.Split('~');
            // "200~206" gives (200, 206). A missing "~" or a non-digit part throws.
            return (uint.Parse(extensions[0]), uint.Parse(extensions[1]));
        }

        /// <param name="range">such as 200~206</param>
        /// <returns>
        /// For a extension rane string 200~206, returns size of range length or number of digits in the range 3
        /// </returns>
        public static string ExtractExtensionRangeDigit(string range)
        {
            var extensions = range.Split('~');
            // Counts digits of the lower bound only, after parsing drops leading zeros: "007~099"
            // gives "1".
            return uint.Parse(extensions[0]).ToString().Length.ToString();
        }

        /// <summary>
        /// The name is valid when its initials contain at least one letter.
        /// </summary>
        public static bool IsValidNameFormat(this string value) => GetInitials(value).IsContainAlphabet();

        public static string ExtractExtension(this string gpn)
        {
            var extension = gpn.Split('.');
            // Split always returns at least one element, so the text before the first dot is
            // returned: "201.3" gives "201".
            return extension?.Length > 0 ? extension[0] : gpn;
        }

        [GeneratedRegex("[^0-9*#+()-]")]
        private static partial Regex DialpadRegex();

        [GeneratedRegex("[^0-9*#+]")]
        private static partial Regex DailPadButtonsRegex();
    }
}
