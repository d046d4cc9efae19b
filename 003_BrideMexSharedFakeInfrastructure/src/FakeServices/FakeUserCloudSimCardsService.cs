/*
 * Stands in for the cloud SIM card service with canned answers. Every method waits one second with
 * Task.Delay and then returns Success = true. Reads come from the static SmsFakeData store.
 * SendNewMessage is the only method that passes request data into that store, through
 * AddSentMessage. The delete, clear, resend, mark-seen and activation calls ignore their arguments
 * and change no fake data.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CloudSimCard;

using BrideMex.Shared.FakeInfrastructure.FakeData;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakeUserCloudSimCardsService : IUserCloudSimCardsService
{
    /// <summary>
    /// Returns whatever list SmsFakeData holds for the cloud SIM cards, with no paging wrapper
    /// around it.
    /// </summary>
    public async Task<ApiResponseBase<List<GetUserSimCardsResult>>> GetCloudSimCardsAsync()
    {
        await Task.Delay(1000);
        var data = SmsFakeData.GetSmsCloudSimCards();

        return new ApiResponseBase<List<GetUserSimCardsResult>>()
        {
            Success = true,
            Data = data
        };
    }

    /// <summary>
    /// Wraps the conversations for the given SIM id in a MetaResponse whose Meta keeps its default
    /// values. Unlike GetConversationMessagesAsync, no Total is set from the item count.
    /// </summary>
    public async Task<ApiResponseBase<MetaResponse<GetConversationsResult>>> GetConversationsAsync(long id)
    {
        await Task.Delay(1000);
        var data = FakeData.SmsFakeData.GetConversationsAsync(id);

        return new ApiResponseBase<MetaResponse<GetConversationsResult>>()
        {
            Success = true,
            Data = new MetaResponse<GetConversationsResult>()
            {
                Meta = new Meta(),
                Items = data
            }
        };
    }

    public async Task<ApiResponseBase<MetaResponse<GetConversationMessagesResult>>> GetConversationMessagesAsync(Guid conversationId)
    {
        await Task.Delay(1000);
        var data = FakeData.SmsFakeData.GetConversationMessagesAsync(conversationId);

        // Total equals the number of items returned, so a conversation with 7 fake messages gives
        // Meta.Total = 7.
        return new ApiResponseBase<MetaResponse<GetConversationMessagesResult>>()
        {
            Success = true,
            Data = new MetaResponse<GetConversationMessagesResult>()
            {
                Meta = new Meta()
                {
                    Total = data.Count
                },
                Items = data
            }
        };
    }

    /// <summary>
    /// The last-seen time is not recorded anywhere; only the success flag comes back, with no Data.
    /// </summary>
    public async Task<ApiResponseBase<object>> UpdateLastSeenConversation(UpdateConversationLastSeenRequest request)
    {
        await Task.Delay(1000);
        return new ApiResponseBase<object>()
        {
            Success = true
        };
    }

    /// <summary>
    /// The message is kept in the conversation it went to, whose id is answered; a new number gets
    /// a new conversation.
    /// </summary>
    public async Task<ApiResponseBase<SendNewMessageResult>> SendNewMessage(SendNewMessageRequest request)
    {
        await Task.Delay(1000);
        // Status is always Success, and the conversation id is whatever AddSentMessage returns for
        // the request's Id, Contact and Message.
        return new ApiResponseBase<SendNewMessageResult>()
        {
            Success = true,
            Data = new SendNewMessageResult()
            {
                ConversationId = SmsFakeData.AddSentMessage(request.Id, request.Contact, request.Message),
                Status = SendMessageStatus.Success
            }
        };
    }

    /// <summary>
    /// The ids in request are not used, and SmsFakeData is left untouched.
    /// </summary>
    public async Task<ApiResponseBase<object>> DeleteConversations(List<Guid> request)
    {
        await Task.Delay(1000);
        return new ApiResponseBase<object>()
        {
            Success = true
        };
    }

    /// <summary>
    /// As with DeleteConversations, the id is ignored and no fake data changes.
    /// </summary>
    public async Task<ApiResponseBase<object>> ClearConversation(Guid id)
    {
        await Task.Delay(1000);
        return new ApiResponseBase<object>()
        {
            Success = true
        };
    }

    public async Task<ApiResponseBase<object>> DeleteMessages(Guid conversationId, List<Guid> messageIds)
    {
        await Task.Delay(1000);
        return new ApiResponseBase<object>()
        {
            Success = true
        };
    }

    public async Task<ApiResponseBase<object>> ResendMessage(Guid conversationId, Guid messageId)
    {
        await Task.Delay(1000);
        return new ApiResponseBase<object>()
        {
            Success = true
        };
    }

    /// <summary>
    /// Reports success without storing anything, so this call has no effect on what GetInfo or
    /// SharedPortEstimatedTimeOfArrival return.
    /// </summary>
    public async Task<ApiResponseBase<object>> ActivateSharedPort(Guid simCardId)
    {
        await Task.Delay(1000);
        return new ApiResponseBase<object>()
        {
            Success = true
        };
    }

    /// <summary>
    /// Gives the same answer for every simCardId: Ttl 0 and IsAvailableNow true.
    /// </summary>
    public async Task<ApiResponseBase<SharedPortEstimatedTimeOfArrivalResult>> SharedPortEstimatedTimeOfArrival(Guid simCardId)
    {
        await Task.Delay(1000);

        return new ApiResponseBase<SharedPortEstimatedTimeOfArrivalResult>
        {
            Success = true,
            Data = new SharedPortEstimatedTimeOfArrivalResult
            {
                Ttl = 0,
                IsAvailableNow = true
            }
        };
    }

    /// <summary>
    /// ExpiresAt is computed from local DateTime.Now on each call, so it moves forward with time.
    /// The shared SIM counts stay at 2 used of 15 for any id.
    /// </summary>
    public async Task<ApiResponseBase<CloudSimInfoResult>> GetInfo(Guid simCardId)
    {
        await Task.Delay(1000);

        return new ApiResponseBase<CloudSimInfoResult>()
        {
            Success = true,
            Data = new CloudSimInfoResult
            {
                ExpiresAt = DateTime.Now.AddYears(1),
                SharedSimInfo = new SharedSimActivationResult
                {
                    MaximumCount = 15,
                    UsedCount = 2,
                }
            }
        };
    }
}
