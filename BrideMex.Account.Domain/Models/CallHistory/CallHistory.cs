/*
 * Call history rows, the filter a history query is built from, and groups of rows for display. The
 * filter pairs the CallerId and Destination text fields each with a FilterMatchType that says how
 * the text matches. Its lists start empty and its strings start as empty strings.
 */
using BrideMex.Account.Domain.Enums;

namespace BrideMex.Account.Domain.Models.CallHistory;

public class CallHistoryModel
{
    public long Id { get; set; }
    public string CallerId { get; set; } = string.Empty;
    public string Destination { get; set; } = string.Empty;
    public string? Location { get; set; }
    public string Did { get; set; } = string.Empty;
    public int Duration { get; set; }
    public string Direction { get; set; } = string.Empty;
    public decimal Rate { get; set; }
    public string TerminateCause { get; set; } = string.Empty;
    public DateTime StartDate { get; set; }
    public decimal SessionBill { get; set; }
    public string Currency { get; set; } = string.Empty;
    public CallType CallType { get; set; }
}

public class CallHistoryRequestFilter
{
    public int PageNumber { get; set; } = 1;
    public int PageSize { get; set; } = 10;
    /// <summary>
    /// Both dates are nullable, so either end of the date range can be left unset.
    /// </summary>
    public DateTime? FromDate { get; set; }
    public DateTime? ToDate { get; set; }
    public string CallerId { get; set; } = string.Empty;
    /// <summary>
    /// Left unset, the match type is Exact, the first member of FilterMatchType.
    /// </summary>
    public FilterMatchType CallerIdQueryType { get; set; }
    public string Destination { get; set; } = string.Empty;
    public FilterMatchType DestinationQueryType { get; set; }
    public List<string> TerminateCause { get; set; } = [];
    public List<CallType> CallTypes { get; set; } = [];
    public string Direction { get; set; } = string.Empty;
    public string ParticipantNumber { get; set; } = string.Empty;
}

/// <summary>
/// Recent calls of one month, under the month's name.
/// </summary>
public class RecentGroup(string groupName, List<CallHistoryModel> calls) : List<CallHistoryModel>(calls)
{
    /// <summary>
    /// GroupName is fixed when the group is built, and the base List constructor copies the given
    /// calls into the group, so later changes to the passed list do not reach it.
    /// </summary>
    public string GroupName { get; } = groupName;
}
