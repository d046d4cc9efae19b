/*
 * Holds a fixed, in-memory set of call history records and answers filter queries against it
 * without any outside store. GetCallHistoryFilter starts from that set and applies, in turn, each
 * filter the request turns on, replacing the working list with a narrowed copy each time. A record
 * is returned only if it passes every active filter. Filters that are null, empty or blank are
 * skipped, and nothing in this code adds to or removes from the stored records.
 */
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.CallHistory;

namespace BrideMex.Shared.FakeInfrastructure.FakeData;

/// <summary>
/// Each instance builds its own copy of the records from the initializer below, so separate
/// instances do not share data.
/// </summary>
public class CallHistoryFakeData
{
    /// <summary>
    /// In every record SessionBill equals Rate × Duration / 60; for example 0.08 × 120 / 60 = 0.16,
    /// and the zero-duration CANCEL rows bill 0.00. TerminateCause holds both "ANSWER" and
    /// "ANSWERED", which the exact-match filter below treats as different values.
    /// </summary>
    private readonly List<CallHistoryModel> _callHistories =
    [
        new CallHistoryModel
        {
            // The first three records differ only in StartDate and CallType, so only the date and
            // call-type filters tell them apart.
            Id = 1,
            CallerId = "+60355501001",
            Destination = "+60355501002",
            Did = "1",
            Duration = 60,
            Rate = 0.04m,
            TerminateCause = "ANSWER",
            StartDate = DateTime.Parse("2024-03-26 16:00:00"),
            SessionBill = 0.04m,
            Direction = "INCOMING",
            Currency = "USD",
            CallType = CallType.Inbound
        },
        new CallHistoryModel
        {
            Id = 1,
            CallerId = "+60355501001",
            Destination = "+60355501002",
            Did = "1",
            Duration = 60,
            Rate = 0.04m,
            TerminateCause = "ANSWER",
            StartDate = DateTime.Parse("2024-03-27 12:00:00"),
            SessionBill = 0.04m,
            Direction = "INCOMING",
            Currency = "USD",
            CallType = CallType.Outbound
        },

        new CallHistoryModel
        {
            Id = 1,
            CallerId = "+60355501001",
            Destination = "+60355501002",
            Did = "1",
            Duration = 60,
            Rate = 0.04m,
            TerminateCause = "ANSWER",
            StartDate = DateTime.Parse("2018-01-01 00:00:00"),
            SessionBill = 0.04m,
            Direction = "INCOMING",
            Currency = "USD",
            CallType = CallType.DidDebit
        },

        new CallHistoryModel
        {
            Id = 2,
            CallerId = "9000",
            Destination = "+60355501001",
            Did = string.Empty,
            Duration = 120,
            Rate = 0.08m,
            TerminateCause = "ANSWERED",
            StartDate = DateTime.Parse("2018-01-02 14:00:00"),
            SessionBill = 0.16m,
            Direction = "OUTGOING",
            Currency = "USD",
            CallType = CallType.DidDebit
        },

        new CallHistoryModel
        {
            Id = 3,
            CallerId = "+60355501001",
            Destination = "+60355501002",
            Did = "1",
            Duration = 0,
            Rate = 0.04m,
            TerminateCause = "CANCEL",
            StartDate = DateTime.Parse("2018-01-03 14:00:00"),
            SessionBill = 0.00m,
            Direction = "INCOMING",
            Currency = "USD",
            CallType = CallType.Outbound
        },



        new CallHistoryModel
        {
            Id = 4,
            CallerId = "+60355501001",
            Destination = "+60355501002",
            Did = "1",
            Duration = 60,
            Rate = 0m,
            TerminateCause = "ANSWER",
            StartDate = DateTime.Parse("2018-01-01 00:00:00"),
            SessionBill = 0m,
            Direction = "INCOMING",
            Currency = "USD",
            CallType = CallType.Inbound
        },

        new CallHistoryModel
        {
            Id = 5,
            CallerId = "9000",
            Destination = "+60355501001",
            Did = string.Empty,
            Duration = 120,
            Rate = 0.08m,
            TerminateCause = "ANSWERED",
            StartDate = DateTime.Parse("2018-01-02 14:00:00"),
            SessionBill = 0.16m,
            Direction = "OUTGOING",
            Currency = "USD",
            CallType = CallType.DidDebit
        },

        new CallHistoryModel
        {
            Id = 6,
            CallerId = "+60355501001",
            Destination = "+60355501002",
            Did = "1",
            Duration = 0,
            Rate = 0m,
            TerminateCause = "CANCEL",
            StartDate = DateTime.Parse("2018-01-03 14:00:00"),
            SessionBill = 0.00m,
            Direction = "INCOMING",
            Currency = "USD",
            CallType = CallType.Inbound
        },





        new CallHistoryModel
        {
            Id = 7,
            CallerId = "+60355501001",
            Destination = "+60355501002",
            Did = "1",
            Duration = 60,
            Rate = 0.04m,
            TerminateCause = "ANSWER",
            StartDate = DateTime.Parse("2018-01-01 00:00:00"),
            SessionBill = 0.04m,
            Direction = "INCOMING",
            Currency = "USD",
            CallType = CallType.DidDebit
        },

        new CallHistoryModel
        {
            Id = 8,
            CallerId = "9000",
            Destination = "+60355501001",
            Did = string.Empty,
            Duration = 120,
            Rate = 0.08m,
            TerminateCause = "ANSWERED",
            StartDate = DateTime.Parse("2018-01-02 14:00:00"),
            SessionBill = 0.16m,
            Direction = "OUTGOING",
            Currency = "USD",
            CallType = CallType.DidDebit
        },

        new CallHistoryModel
        {
            Id = 9,
            CallerId = "+60355501001",
            Destination = "+60355501002",
            Did = "1",
            Duration = 0,
            Rate = 0.04m,
            TerminateCause = "CANCEL",
            StartDate = DateTime.Parse("2018-01-03 14:00:00"),
            SessionBill = 0.00m,
            Direction = "INCOMING",
            Currency = "USD",
            CallType = CallType.DidDebit
        },

        new CallHistoryModel
        {
            Id = 10,
            CallerId = "+60355501001",
            Destination = "+60355501002",
            Did = "1",
            Duration = 0,
            Rate = 0.04m,
            TerminateCause = "CANCEL",
            StartDate = DateTime.Parse("2018-01-03 14:00:00"),
            SessionBill = 0.00m,
            Direction = "INCOMING",
            Currency = "USD",
            CallType = CallType.DidDebit
        },
        
        new CallHistoryModel
        {
            Id = 11,
            CallerId = "+60355501001",
            Destination = "+60355501002",
            Did = "1",
            Duration = 0,
            Rate = 0.04m,
            TerminateCause = "CANCEL",
            StartDate = DateTime.Parse("2018-01-03 14:00:00"),
            SessionBill = 0.00m,
            Direction = "INCOMING",
            Currency = "USD",
            CallType = CallType.DidDebit
        },

    ];

    /// <summary>
    /// Narrows the list by date range, caller, destination, terminate cause, call type, participant
    /// number and direction, in that order. Each active filter works on the output of the one
    /// before it, so the criteria combine as a logical AND.
    /// </summary>
    public async Task<List<CallHistoryModel>> GetCallHistoryFilter(
        CallHistoryRequestFilter request)
    {
        // When no filter is active, the method returns this field's own list rather than a copy,
        // so a caller that changes the result changes what later calls see.
        var list = _callHistories;
        // The date filter runs only when both bounds are set, and both ends are inclusive down to
        // the time of day. For example, From 2018-01-01 00:00 with To 2018-01-02 00:00 keeps the
        // 2018-01-01 00:00 rows but drops those at 2018-01-02 14:00.
        if (request.FromDate.HasValue)
            if (request.ToDate != null)
                list = list.Where(x =>
                    x.StartDate >= request.FromDate && x.StartDate <= request.ToDate).ToList();

        // The pattern rejects null and empty strings but lets whitespace through. A match type
        // outside the four cases leaves the list unchanged.
        if (request.CallerId is { Length: > 0 })
            switch (request.CallerIdQueryType)
            {
                // This comparison is an exact, case-sensitive string match.
                case FilterMatchType.Exact:
                    list = list.Where(x => x.CallerId == request.CallerId).ToList();

                    break;
                // Substring match. For example, "555" keeps every row whose CallerId is
                // "+60355501001" and drops the "9000" rows.
                case FilterMatchType.Contains:
                    list = list.Where(x => x.CallerId.Contains(request.CallerId)).ToList();

                    break;
                case FilterMatchType.StartWith:
                    list = list.Where(x => x.CallerId.StartsWith(request.CallerId)).ToList();
                    break;
                case FilterMatchType.EndWith:
                    list = list.Where(x => x.CallerId.EndsWith(request.CallerId)).ToList();
                    break;
            }

        // Uses the same rules as the caller filter, with its own match type. For example, EndWith
        // with "1001" keeps only the rows whose Destination is "+60355501001", namely Ids 2, 5 and
        // 8.
        if (request.Destination is { Length: > 0 })
            switch (request.DestinationQueryType)
            {
                case FilterMatchType.Exact:
                    list = list.Where(x => x.Destination == request.Destination).ToList();
                    break;
                case FilterMatchType.Contains:
                    list = list.Where(x => x.Destination.Contains(request.Destination)).ToList();
                    break;
                case FilterMatchType.StartWith:
                    list = list.Where(x => x.Destination.StartsWith(request.Destination)).ToList();
                    break;
                case FilterMatchType.EndWith:
                    list = list.Where(x => x.Destination.EndsWith(request.Destination)).ToList();
                    break;
            }

        // Each requested cause is turned into its string form and must equal the record's text
        // exactly. An entry reading "ANSWER" therefore keeps Ids 1, 4 and 7 but not the "ANSWERED"
        // rows.
        if (request.TerminateCause.Count > 0)
            list = list.Where(x => request.TerminateCause.Select(c => c.ToString()).Contains(x.TerminateCause))
                .ToList();

        // Keeps records whose CallType is any one of the requested types. An empty collection
        // applies no filter.
        if (request.CallTypes.Count > 0) 
            list = list.Where(x => request.CallTypes.Contains(x.CallType)).ToList();

        // The page's one number field filters on either end of the call.
        if (request.ParticipantNumber is { Length: > 0 })
            list = list.Where(x => x.CallerId.Contains(request.ParticipantNumber) || x.Destination.Contains(request.ParticipantNumber)).ToList();

        // Blank or whitespace-only values are skipped. Any other value must match exactly, so
        // "incoming" in lower case matches none of the stored "INCOMING" rows.
        if (!string.IsNullOrWhiteSpace(request.Direction))
            list = list.Where(x => x.Direction == request.Direction).ToList();

        // The task is already complete when returned, so the await does no asynchronous work.
        return await Task.FromResult(list);
    }
}
