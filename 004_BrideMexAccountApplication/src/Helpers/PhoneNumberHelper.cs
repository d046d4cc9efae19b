/*
 * Strips phone input down to allowed characters using two source-generated regexes; the extension
 * variant also keeps parentheses and hyphens.
 */
using System;
using System.Text.RegularExpressions;

namespace BrideMex.Account.Application.Helpers
{
    public static partial class PhoneNumberHelper
    {
        [GeneratedRegex("[^0-9*#+()-]")]
        private static partial Regex ExtenionPhoneNumberCleaner();

        [GeneratedRegex("[^0-9*#+]")]
        private static partial Regex PhoneNumberCleaner();

        /// <summary>
        /// For example, "+1 (555) 123-4567" becomes "+15551234567".
        /// </summary>
        public static string Clean(string input)
        {
            return PhoneNumberCleaner().Replace(input, "");
        }

        /// <summary>
        /// The same input keeps its brackets and hyphen here and becomes "+1(555)123-4567".
        /// </summary>
        public static string ExtensionClean(string input)
        {
            return ExtenionPhoneNumberCleaner().Replace(input, "");
        }
    }
}
