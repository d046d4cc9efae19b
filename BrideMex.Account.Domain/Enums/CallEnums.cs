namespace BrideMex.Account.Domain.Enums;

/// <summary>
/// Cast to and from the backend client's CallType: Inbound is its Incoming and Outbound its Outgoing.
/// </summary>
public enum CallType
{
    Inbound,
    Outbound,
    DidDebit,
    Web,
    Mobile
}

public enum CallDirectionType
{
    Incoming
}

/// <summary>
/// State of a browser call.
/// </summary>
public enum CallStatus
{
    Incoming,
    Ongoing,
    Connecting,
    Calling,
    Ringing,
    Answered,
    InProgress,
    Terminating,
    Terminated,
    Rejected,
    Failed
}

/// <summary>
/// Callback leg status; the number is the range: 1-199 in progress, 200-299 connected, 300 and up ended.
/// </summary>
public enum CallStatusType
{
    Unknown = 0,
    Hangup = 300
}

/// <summary>
/// Sent to the backend by name.
/// </summary>
public enum TerminateCauseType
{
    ANSWER,
    BUSY,
    CANCEL,
    DONTCALLME,
    NOANSWER,
    NOROUTE,
    SERVERFAILED,
    USERNOTFOUND,
    MakeSuccessfulCalls
}

/// <summary>
/// How a text filter matches; StartsWith and EndsWith are other spellings of StartWith and EndWith.
/// </summary>
public enum FilterMatchType
{
    Exact,
    Contains,
    StartWith,
    EndWith,
    StartsWith = StartWith,
    EndsWith = EndWith
}
