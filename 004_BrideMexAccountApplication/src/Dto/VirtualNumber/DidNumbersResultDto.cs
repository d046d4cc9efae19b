/*
 * Describes one DID number offer by its identity, location, fee amounts and SMS data, with every
 * string field defaulting to empty.
 */
namespace BrideMex.Account.Application.Dto.VirtualNumber
{
    public class DidNumbersResultDto
    {
        public long Id { get; set; }

        public string Number { get; set; } = string.Empty;

        public string Country { get; set; } = string.Empty;

        public string Area { get; set; } = string.Empty;

        public decimal MonthlyFee { get; set; }

        public int MinimumMonth { get; set; }

        public int MonthlyFreeIncomingCallMinutes { get; set; }

        public decimal IncomingCallPerMinute { get; set; }

        /// <summary>
        /// SmsSupport here is a plain bool, unlike the nullable SmsSupportType filter in
        /// DidNumbersRequestDto.
        /// </summary>
        public bool SmsSupport { get; set; }

        public decimal IncomingSmsFee { get; set; }

        public decimal SetupFee { get; set; }

        public string Currency { get; set; } = string.Empty;
    }
}
