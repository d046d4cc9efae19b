// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: call history endpoint.
namespace BrideMex.ClientSdk.Customer.V1;

public interface ICallClient
{
    Task<Response<GetCallHistoryListResultDto, GetCallHistoryListErrorCodes>> HistoryAsync(int? pageNumber = null,
        int? pageSize = null, DateTimeOffset? fromDate = null, DateTimeOffset? toDate = null, string? callerId = null,
        string? callerIdQueryType = null, string? destination = null, string? destinationQueryType = null,
        IEnumerable<string>? terminateCauses = null, IEnumerable<CallType>? callTypes = null, string? direction = null,
        string? participantNumber = null, CancellationToken cancellationToken = default);
}

public class CallClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), ICallClient
{
    public Task<Response<GetCallHistoryListResultDto, GetCallHistoryListErrorCodes>> HistoryAsync(int? pageNumber = null,
        int? pageSize = null, DateTimeOffset? fromDate = null, DateTimeOffset? toDate = null, string? callerId = null,
        string? callerIdQueryType = null, string? destination = null, string? destinationQueryType = null,
        IEnumerable<string>? terminateCauses = null, IEnumerable<CallType>? callTypes = null, string? direction = null,
        string? participantNumber = null, CancellationToken cancellationToken = default) =>
        SendAsync<GetCallHistoryListResultDto, GetCallHistoryListErrorCodes>(HttpMethod.Get, Query("api/v1/call/history",
            (nameof(pageNumber), pageNumber), (nameof(pageSize), pageSize), (nameof(fromDate), fromDate),
            (nameof(toDate), toDate), (nameof(callerId), callerId), (nameof(callerIdQueryType), callerIdQueryType),
            (nameof(destination), destination), (nameof(destinationQueryType), destinationQueryType),
            (nameof(terminateCauses), terminateCauses), (nameof(callTypes), callTypes), (nameof(direction), direction),
            (nameof(participantNumber), participantNumber)), cancellationToken: cancellationToken);
}

public enum GetCallHistoryListErrorCodes
{
}

/// <summary>Same numbers as the app's call type, which is cast to and from it (Inbound is Incoming, Outbound Outgoing).</summary>
public enum CallType
{
    Incoming,
    Outgoing,
    DidDebit,
    Web,
    Mobile
}

public class GetCallHistoryListResultDto
{
    public int TotalCount { get; set; }
    public List<GetCallHistoryListItemResultDto> Items { get; set; } = [];
}

public class GetCallHistoryListItemResultDto
{
    public string? CallerId { get; set; }
    public string? Destination { get; set; }
    public string Did { get; set; }
    public int Duration { get; set; }
    public string? Direction { get; set; }
    public decimal Rate { get; set; }
    public string? TerminateCause { get; set; }
    public DateTimeOffset StartDate { get; set; }
    public decimal SessionBill { get; set; }
    public string Currency { get; set; }
    public CallType Type { get; set; }
}
