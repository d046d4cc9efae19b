/*
 * Extends Pagination with DID search filters: Country and Area lists that default to empty, plus
 * an optional OriginalCurrency flag and an optional SmsSupport type.
 */
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiRequestModels;

namespace BrideMex.Account.Application.Dto.VirtualNumber
{
    public class DidNumbersRequestDto : Pagination
    {
        public IEnumerable<string> Country { get; set; } = new List<string>();

        public IEnumerable<string> Area { get; set; } = new List<string>();

        public bool? OriginalCurrency { get; set; }

        public SmsSupportType? SmsSupport { get; set; }
    }
}
