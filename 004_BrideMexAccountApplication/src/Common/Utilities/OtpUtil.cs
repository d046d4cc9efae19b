namespace BrideMex.Account.Application.Common.Utilities
{
    public static class OtpUtil
    {
        /// <summary>
        /// Validates the specified entered OTP.
        /// </summary>
        /// <param name="otpCode">Entered OTP sent to user</param>
        /// <param name="otpLength">Expected length of OTP</param>
        /// <param name="otpTryCount">Number of OTP tries</param>
        /// <param name="otpTryLimit">Otp try limit</param>
        ///  <param name="otpTryLimitTime">Remaining time of the OTP</param>
        /// <returns>Whether the OTP is valid or not</returns>
        public static bool IsValid(string otpCode, int otpLength, int otpTryCount, int otpTryLimit, TimeSpan otpTryLimitTime)
        {
            if (string.IsNullOrWhiteSpace(otpCode))
                return false;
            // Spaces are removed only for the length check, so "12 34" passes for length 4.
            // Characters are not checked.
            if (otpCode.Replace(" ", string.Empty).Length != otpLength) //It must not be valid if it's not the same length as what was sent
                return false;
            // A count equal to the limit is still allowed. Only going over the limit fails.
            if (otpTryCount > otpTryLimit)
                return false;
            // A remaining time of zero or less means the window has closed.
            if (otpTryLimitTime.TotalSeconds <= 0)
                return false;

            return true;
        }
        public static bool IsLastOtpTry(int remainingAttempts, int maxFailedAttempts, int otpTryCount, int otpTryLimit)
        {
            try
            { 
                // This holds the same conditions as IsLastRequestOtpOnDay except that the count
                // must be below the limit, so for the same inputs at most one of the two is true.
                if(remainingAttempts <= 0 && maxFailedAttempts > 0 && otpTryCount < otpTryLimit)
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }
        public static bool IsTimerStop(TimeSpan timer)
        {
            try
            {
                // Zero counts as stopped.
                if (timer.TotalSeconds <= 0)
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }
        public static bool IsLastRequestOtpOnDay(int remainingAttempts, int maxFailedAttempts, int otpTryCount, int otpTryLimit)
        {
            try
            {
                if (remainingAttempts <= 0 && maxFailedAttempts > 0 && otpTryCount >= otpTryLimit)
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }
    }
}
