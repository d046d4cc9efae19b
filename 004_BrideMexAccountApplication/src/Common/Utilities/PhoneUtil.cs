/*
 * Validates, normalizes and formats phone numbers with libphonenumber, using the settable
 * UserCountryCode as the default region. IsValid records in private static state the region under
 * which a number parsed. RawStyle calls IsValid first and then parses with that recorded region.
 * GetCountryCode reads whatever region an earlier IsValid call left behind. Because all of this
 * state is static, it is shared by every caller in the process. Short digit-only GPN extensions
 * and a fixed set of app store numbers skip the library checks.
 */
using PhoneNumbers;
using System.Diagnostics.CodeAnalysis;

namespace BrideMex.Account.Application.Common.Utilities
{
    public static class PhoneUtil
    {
        /// <summary>
        /// Country code of the user, used as the default region when parsing numbers
        /// </summary>
        public static string? UserCountryCode { get; set; }
        /// <summary>
        /// Set only by IsValid: to UserCountryCode when the number parses as given, or to the
        /// detected region when it parses only after a '+' is prefixed.
        /// </summary>
        private static string? EnteredNumberCountryCode { get; set; }
        private static readonly PhoneNumberUtil _phoneNumberUtil = PhoneNumberUtil.GetInstance();
        /// <summary>
        /// Check if any bridemex app standard number is entered, such as apple or google play store
        /// </summary>
        private static readonly HashSet<string> _appStorePhoneNumbers = new(){
            "+18002752273", "+18002752274", "+18554664438", "+18554664439"
        };
        /// <summary>
        /// Checks whether the value is a GPN extension: 3 to 8 digits, not starting with 0 or +.
        /// </summary>
        public static bool IsValidGpn(this string gpn)
        {
            // Example: "1234" passes, while "0123", "+123", "12" and "123456789" fail.
            if (string.IsNullOrEmpty(gpn) || gpn.StartsWith('0') || gpn.StartsWith('+')) 
                return false;
            if (gpn.Any(c => !char.IsDigit(c)))
                return false;

            int length = gpn.Length;
            return length >= 3 && length <= 8;
        }
        public static string GetCountryCode(this string phoneNumber)
        {
            try
            {
                // A parse failure, such as a number without '+' when no region has been recorded,
                // returns an empty string.
                var parsedNumber = _phoneNumberUtil.Parse(phoneNumber, EnteredNumberCountryCode);

                return _phoneNumberUtil.GetRegionCodeForNumber(parsedNumber);
            }
            catch
            {
                return string.Empty;
            }
        }
        public static string ToPhoneNumberFormat(this string phoneNumber)
        {
            if (string.IsNullOrWhiteSpace(phoneNumber)) return string.Empty;

            // Check if it is a GPN
            if (IsValidGpn(phoneNumber))
                return phoneNumber;

            //if the user changes the phoneNumber to international format
            //e.g. 004512341234, 004412341234
            if (phoneNumber.StartsWith("00"))
                phoneNumber = "+" + phoneNumber[2..];

            try
            {
                // Example: "004512341234" was rewritten above to "+4512341234". It is returned in
                // international style only if the library deems it valid; otherwise, or on a parse
                // error, the input comes back after the 00 rewrite.
                var parsedNumber = _phoneNumberUtil.Parse(phoneNumber, UserCountryCode);

                if (_phoneNumberUtil.IsValidNumber(parsedNumber))
                    return _phoneNumberUtil.Format(parsedNumber, PhoneNumberFormat.INTERNATIONAL);
            }
            catch
            {
                return phoneNumber;
            }

            return phoneNumber;
        }

        public static string RawStyle(string phoneNumber)
        {
            try
            {
                // IsValid runs first so that EnteredNumberCountryCode matches this number before
                // parsing. The result is "+" plus the country code plus the national number, with
                // no spaces.
                if (IsValid(phoneNumber))
                {

                    var parsedNumber = _phoneNumberUtil.Parse(phoneNumber, EnteredNumberCountryCode);
                    return "+" + parsedNumber.CountryCode + parsedNumber.NationalNumber;
                }
            }
            catch
            {
                return phoneNumber;
            }

            return phoneNumber;
        }

        public static bool IsValid(string number, bool isValidAllType = false)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(number)) return false;

                // The set is matched exactly as stored, so a number with spaces or without '+'
                // goes through normal parsing instead.
                if (IsAppStoresNumber(number))
                    return true;

                var parsedNumber = _phoneNumberUtil.Parse(number, UserCountryCode);
                PhoneNumberType? type = default;

                if (_phoneNumberUtil.IsValidNumber(parsedNumber))
                {
                    type = _phoneNumberUtil.GetNumberType(parsedNumber);
                    EnteredNumberCountryCode = UserCountryCode;
                    return CheckNumberType(isValidAllType, type);
                }

                // This is a second attempt for numbers typed with a country code but no '+', such
                // as "4512341234". It records the region of this parse instead of the user's
                // region.
                parsedNumber = _phoneNumberUtil.Parse("+" + number, UserCountryCode);

                if (_phoneNumberUtil.IsValidNumber(parsedNumber))
                {
                    type = _phoneNumberUtil.GetNumberType(_phoneNumberUtil.Parse("+" + number, UserCountryCode));
                    EnteredNumberCountryCode = _phoneNumberUtil.GetRegionCodeForNumber(parsedNumber);

                    return CheckNumberType(isValidAllType, type);
                }
            }
            catch (Exception)
            {
                // A parse exception makes the number invalid.
                return false;
            }
            return false;
        }

        public static string NormalizePhoneNumber(this string phoneNumber)
        {
            // Removes only spaces, hyphens and parentheses, so "(45) 12-34" becomes "451234". Null
            // or blank input is returned unchanged.
            return string.IsNullOrWhiteSpace(phoneNumber) ? phoneNumber : phoneNumber.Replace(" ", string.Empty).Replace("-", string.Empty).Replace("(", string.Empty).Replace(")", string.Empty);
        }

        public static string GetPhoneNumberType(this string number)
        {
            try
            {
                var parsedNumber = _phoneNumberUtil.Parse(number, UserCountryCode);
                var type = _phoneNumberUtil.GetNumberType(parsedNumber);

                // Only mobile and fixed-line-or-mobile get names; every other type, and any parse
                // failure, gives "Unknown".
                return type switch
                {
                    PhoneNumberType.MOBILE => "Mobile",
                    PhoneNumberType.FIXED_LINE_OR_MOBILE => "Fixed Line or Mobile",
                    _ => "Unknown",
                };
            }
            catch (Exception)
            {
                return "Unknown";
            }
        }
        private static bool CheckNumberType(bool isValidAllType, PhoneNumberType? type)
        {
            // Mobile and fixed-line-or-mobile types pass, as does any type when isValidAllType is
            // true. A library-valid number of another type therefore makes IsValid return false.
            if (type is PhoneNumberType.MOBILE or PhoneNumberType.FIXED_LINE_OR_MOBILE || isValidAllType)
                return true;

            return false;
        }

        private static bool IsAppStoresNumber(string number)
        {
            return _appStorePhoneNumbers.Contains(number);
        }
    }
}
