// Stands in for the maker's generated BrideMex.ClientSdk.Customer.V1 package: the user's cloud SIM cards and their SMS conversations.
namespace BrideMex.ClientSdk.Customer.V1;

public interface IUserCloudSimCardsClient
{
    Task<Response<GetMyCloudSimCardsResult, UserCloudSimCardsErrorCodes>> MyCloudSimCardsAsync(GetUserSimCardsRequest request);
    Task<Response<PagedListResultDto<ConversationDto>, UserCloudSimCardsErrorCodes>> ConversationsGetAsync(long id, int? pageNumber = null, int? pageSize = null);
    Task<Response<object, UserCloudSimCardsErrorCodes>> ConversationsPutAsync(Guid id, UpdateLastSeenOfConversationRequest request);
    Task<Response<PagedListResultDto<ConversationMessageDto>, UserCloudSimCardsErrorCodes>> MessagesAsync(Guid conversationId, int? pageNumber = null, int? pageSize = null);
    Task<Response<SendMessageResult, UserCloudSimCardsErrorCodes>> SendMessageAsync(SendMessageRequest request);
    Task<Response<object, UserCloudSimCardsErrorCodes>> DeleteConversationsAsync(List<Guid> request);
    Task<Response<object, UserCloudSimCardsErrorCodes>> HistoryAsync(Guid id);
    Task<Response<object, UserCloudSimCardsErrorCodes>> DeleteMessagesAsync(Guid conversationId, List<Guid> request);
    Task<Response<object, UserCloudSimCardsErrorCodes>> ResendMessageAsync(ResendMessageRequest request);
    Task<Response<object, UserCloudSimCardsErrorCodes>> ActivateSharedPortAsync(string id, ActivateSharedSimCardRequest request);
    Task<Response<SharedPortEstimatedTimeOfArrivalDto, UserCloudSimCardsErrorCodes>> SharedPortEstimatedTimeOfArrivalAsync(Guid simCardId);
    Task<Response<CloudSimInfoDto, UserCloudSimCardsErrorCodes>> InfoAsync(Guid simCardId);
}

public class UserCloudSimCardsClient(IHttpClientFactory httpClientFactory) : ClientBase(httpClientFactory), IUserCloudSimCardsClient
{
    private const string Path = "api/v1/user-cloud-sim-cards";

    public Task<Response<GetMyCloudSimCardsResult, UserCloudSimCardsErrorCodes>> MyCloudSimCardsAsync(GetUserSimCardsRequest request) =>
        SendAsync<GetMyCloudSimCardsResult, UserCloudSimCardsErrorCodes>(HttpMethod.Post, Path + "/my-cloud-sim-cards", request);

    public Task<Response<PagedListResultDto<ConversationDto>, UserCloudSimCardsErrorCodes>> ConversationsGetAsync(long id, int? pageNumber = null, int? pageSize = null) =>
        SendAsync<PagedListResultDto<ConversationDto>, UserCloudSimCardsErrorCodes>(HttpMethod.Get,
            Query($"{Path}/{id}/conversations", (nameof(pageNumber), pageNumber), (nameof(pageSize), pageSize)));

    public Task<Response<object, UserCloudSimCardsErrorCodes>> ConversationsPutAsync(Guid id, UpdateLastSeenOfConversationRequest request) =>
        SendAsync<object, UserCloudSimCardsErrorCodes>(HttpMethod.Put, $"{Path}/conversations/{id}", request);

    public Task<Response<PagedListResultDto<ConversationMessageDto>, UserCloudSimCardsErrorCodes>> MessagesAsync(Guid conversationId, int? pageNumber = null, int? pageSize = null) =>
        SendAsync<PagedListResultDto<ConversationMessageDto>, UserCloudSimCardsErrorCodes>(HttpMethod.Get,
            Query($"{Path}/conversations/{conversationId}/messages", (nameof(pageNumber), pageNumber), (nameof(pageSize), pageSize)));

    public Task<Response<SendMessageResult, UserCloudSimCardsErrorCodes>> SendMessageAsync(SendMessageRequest request) =>
        SendAsync<SendMessageResult, UserCloudSimCardsErrorCodes>(HttpMethod.Post, Path + "/send-message", request);

    public Task<Response<object, UserCloudSimCardsErrorCodes>> DeleteConversationsAsync(List<Guid> request) =>
        SendAsync<object, UserCloudSimCardsErrorCodes>(HttpMethod.Delete, Path + "/conversations", request);

    /// <summary>Clears the conversation's messages; the conversation itself stays.</summary>
    public Task<Response<object, UserCloudSimCardsErrorCodes>> HistoryAsync(Guid id) =>
        SendAsync<object, UserCloudSimCardsErrorCodes>(HttpMethod.Delete, $"{Path}/conversations/{id}/history");

    public Task<Response<object, UserCloudSimCardsErrorCodes>> DeleteMessagesAsync(Guid conversationId, List<Guid> request) =>
        SendAsync<object, UserCloudSimCardsErrorCodes>(HttpMethod.Delete, $"{Path}/conversations/{conversationId}/messages", request);

    public Task<Response<object, UserCloudSimCardsErrorCodes>> ResendMessageAsync(ResendMessageRequest request) =>
        SendAsync<object, UserCloudSimCardsErrorCodes>(HttpMethod.Post, Path + "/resend-message", request);

    public Task<Response<object, UserCloudSimCardsErrorCodes>> ActivateSharedPortAsync(string id, ActivateSharedSimCardRequest request) =>
        SendAsync<object, UserCloudSimCardsErrorCodes>(HttpMethod.Post, $"{Path}/{Segment(id)}/activate-shared-port", request);

    public Task<Response<SharedPortEstimatedTimeOfArrivalDto, UserCloudSimCardsErrorCodes>> SharedPortEstimatedTimeOfArrivalAsync(Guid simCardId) =>
        SendAsync<SharedPortEstimatedTimeOfArrivalDto, UserCloudSimCardsErrorCodes>(HttpMethod.Get, $"{Path}/{simCardId}/shared-port-estimated-time-of-arrival");

    public Task<Response<CloudSimInfoDto, UserCloudSimCardsErrorCodes>> InfoAsync(Guid simCardId) =>
        SendAsync<CloudSimInfoDto, UserCloudSimCardsErrorCodes>(HttpMethod.Get, $"{Path}/{simCardId}/info");
}

public enum UserCloudSimCardsErrorCodes
{
}

/// <summary>Same members and numbers as the app's port type, which it is cast to and from.</summary>
public enum SimCardPortType
{
    New,
    Shared,
    Dedicated,
    Ab24A,
    Ab160A
}

/// <summary>Same members and numbers as the app's binding status, which it is cast to.</summary>
public enum PortBindingStatus
{
    BoundAndConnected,
    BoundPendingConnectionStatus
}

/// <summary>Read into the app's message status by name.</summary>
public enum MessageStatus
{
    Pending,
    Queued,
    Sending,
    Sent,
    Delivered,
    Success,
    Failed
}

public enum MessageFailureReason
{
}

public class GetUserSimCardsRequest
{
}

public class GetMyCloudSimCardsResult : ListResultDto<UserSimCardDto>
{
    /// <summary>One identity check status for the user, not per card.</summary>
    public KycStatus KycStatus { get; set; }
}

public class UserSimCardDto
{
    public long Id { get; set; }
    public DidType DidType { get; set; }
    public Guid SimCardId { get; set; }
    public bool IsActive { get; set; }
    public string SimCardNumber { get; set; }
    public int UnreadMessages { get; set; }
    public SimCardPortType? PortType { get; set; }
    public PortBindingStatus? BindingStatus { get; set; }
    public DateTimeOffset? PortExpirationAt { get; set; }
}

public class ConversationDto
{
    public Guid ConversationId { get; set; }
    public string Contact { get; set; }
    public string LastMessageText { get; set; }
    public DateTimeOffset? LastMessageAt { get; set; }
    public DateTimeOffset? LastSeen { get; set; }
    public bool HasNewMessages { get; set; }
}

public class ConversationMessageDto
{
    public Guid Id { get; set; }
    public string Text { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public bool IsSender { get; set; }
    public MessageStatus? OutBoundStatus { get; set; }
}

public class UpdateLastSeenOfConversationRequest
{
    public Guid Id { get; set; }
    public DateTimeOffset LastSeen { get; set; }
}

public class SendMessageRequest
{
    public string Message { get; set; }
    public string Contact { get; set; }
    public long DidId { get; set; }
}

public class SendMessageResult
{
    public Guid ConversationId { get; set; }
    public MessageStatus Status { get; set; }
    public MessageFailureReason? FailedReason { get; set; }
}

public class ResendMessageRequest
{
    public Guid ConversationId { get; set; }
    public Guid MessageId { get; set; }
}

public class ActivateSharedSimCardRequest
{
    public Guid Id { get; set; }
}

public class SharedPortEstimatedTimeOfArrivalDto
{
    /// <summary>Seconds until the shared port can be activated.</summary>
    public int EstimatedActivationDate { get; set; }
    public bool IsAvailableNow { get; set; }
}

public class CloudSimInfoDto
{
    public DateTimeOffset? ExpiresAt { get; set; }
    public SharedSimInfoDto? SharedSimInfo { get; set; }
}

public class SharedSimInfoDto
{
    public int MaximumCount { get; set; }
    public int UsedCount { get; set; }
}
