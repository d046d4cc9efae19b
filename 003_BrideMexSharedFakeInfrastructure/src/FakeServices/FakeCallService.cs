/*
 * Serves call history from a fresh CallHistoryFakeData instance after a 300 ms delay. The filtered
 * method pages the filtered list in memory and reports the count from before paging. The last-call
 * method asks the same fake data with a fixed filter and returns its list whole.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CallHistory;
using BrideMex.Shared.FakeInfrastructure.FakeData;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices
{
    public class FakeCallService : ICallService
    {
        public async Task<ApiResponseBase<PaginatedResponse<CallHistoryModel>>> GetCallHistoryFilterAsync(
            CallHistoryRequestFilter request, CancellationToken cancellationToken = default)
        {
            await Task.Delay(300);
            var callHistoryData = new CallHistoryFakeData();
            var result = await callHistoryData.GetCallHistoryFilter(request);
            // Counted before paging so TotalCount covers every match, not just the page returned.
            var totalCount = result.Count;
            // PageNumber is 1-based: page 3 with size 10 skips 20 and takes 10. Page 0 gives a
            // negative skip, which Skip treats as none, and size 0 yields an empty page.
            result = result.Skip((request.PageNumber - 1) * request.PageSize).Take(request.PageSize).ToList();
            return new ApiResponseBase<PaginatedResponse<CallHistoryModel>>
            {
                Success = true,
                Data = new PaginatedResponse<CallHistoryModel>
                {
                    Items = result,
                    TotalCount = totalCount
                }
            };
        }

        public async Task<ApiResponseBase<List<CallHistoryModel>>> GetLastCallHistory()
        {
            await Task.Delay(300);
            var callHistoryData = new CallHistoryFakeData();
            // Only Web and Mobile calls, with no caller, date, destination or direction limits; no
            // Skip or Take follows, so the list comes back as the fake data builds it for this
            // filter.
            var request = new CallHistoryRequestFilter
            {
                PageNumber = 1,
                PageSize = 1,
                CallerId = null,
                FromDate = null,
                ToDate = null,
                Destination = null,
                Direction = null,
                CallTypes = new List<CallType>
                {
                    CallType.Web,
                    CallType.Mobile
                }
            };
            var result = await callHistoryData.GetCallHistoryFilter(request);
            return new ApiResponseBase<List<CallHistoryModel>>
            {
                Success = true,
                Data = result
            };
        }
    }
}
