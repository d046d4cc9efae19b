#region Using Directives

using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CloudSimCard;

#endregion

namespace BrideMex.Account.Application.Services;

/// <summary>
///     Represents a service for managing user cloud SIM cards.
/// </summary>
public interface IUserCloudSimCardsService
{
    /// <summary>
    ///     Asynchronously retrieves the cloud SIM cards for the current user.
    /// </summary>
    /// <returns></returns>
    Task<ApiResponseBase<List<GetUserSimCardsResult>>> GetCloudSimCardsAsync();
    
    /// <summary>
    ///     Asynchronously retrieves the conversations for the specified cloud SIM card.
    /// </summary>
    /// <param name="id">The ID of the cloud SIM card.</param>
    /// <returns></returns>
    Task<ApiResponseBase<MetaResponse<GetConversationsResult>>> GetConversationsAsync(long id);
    
    /// <summary>
    ///     Asynchronously retrieves the conversation messages for the specified conversation.
    /// </summary>
    /// <param name="conversationId">The ID of the conversation.</param>
    /// <returns></returns>
    Task<ApiResponseBase<MetaResponse<GetConversationMessagesResult>>> GetConversationMessagesAsync(Guid conversationId);
    
    /// <summary>
    ///     Asynchronously updates the last seen conversation.
    /// </summary>
    /// <param name="request">The request containing the conversation ID and last seen timestamp.</param>
    /// <returns>The API response containing the result of the operation.</returns>
    Task<ApiResponseBase<object>> UpdateLastSeenConversation(UpdateConversationLastSeenRequest request);

    /// <summary>
    ///     Sends a new message asynchronously.
    /// </summary>
    /// <param name="request">The request containing the message details.</param>
    /// <returns>The result of the operation.</returns>
    Task<ApiResponseBase<SendNewMessageResult>> SendNewMessage(SendNewMessageRequest request);

    /// <summary>
    ///     Asynchronously deletes the specified conversations.
    /// </summary>
    /// <param name="request">The list of conversations to delete.</param>
    /// <returns>The API response containing the deleted conversations.</returns>
    Task<ApiResponseBase<object>> DeleteConversations(List<Guid> request);

    /// <summary>
    ///     Asynchronously clears the conversation with the specified ID.
    /// </summary>
    /// <param name="id">The ID of the conversation to clear.</param>
    /// <returns>The API response containing the result of the operation.</returns>
    Task<ApiResponseBase<object>> ClearConversation(Guid id);

    /// <summary>
    ///     Deletes the messages with the specified IDs.
    /// </summary>
    /// <param name="conversationId">The ID of the conversation.</param>
    /// <param name="messageIds">The list of message IDs to delete.</param>
    /// <returns>The API response indicating the result of the operation.</returns>
    Task<ApiResponseBase<object>> DeleteMessages(Guid conversationId, List<Guid> messageIds);

    /// <summary>
    ///     Resends a message to a remote conversation.
    /// </summary>
    /// <param name="conversationId">The ID of the conversation.</param>
    /// <param name="messageId">The ID of the message.</param>
    /// <returns>The API response indicating the result of the operation.</returns>
    Task<ApiResponseBase<object>> ResendMessage(Guid conversationId, Guid messageId);

    /// <summary>
    ///     Asynchronously activates the shared port for the specified cloud SIM card.
    /// </summary>
    /// <param name="simCardId">The ID of the cloud SIM card.</param>
    /// <returns>The API response containing the activated shared port.</returns>
    Task<ApiResponseBase<object>> ActivateSharedPort(Guid simCardId);

    /// <summary>
    ///     Gets the estimated time of arrival for the shared port of a cloud SIM card.
    /// </summary>
    /// <param name="simCardId">The ID of the cloud SIM card.</param>
    /// <returns>The estimated time of arrival for the shared port.</returns>
    Task<ApiResponseBase<SharedPortEstimatedTimeOfArrivalResult>> SharedPortEstimatedTimeOfArrival(Guid simCardId);
    
    /// <summary>
    ///     Retrieves the information of a cloud SIM card.
    /// </summary>
    /// <param name="simCardId">The ID of the cloud SIM card.</param>
    /// <returns>The response containing the cloud SIM card information.</returns>    
    Task<ApiResponseBase<CloudSimInfoResult>> GetInfo(Guid simCardId);
}
