/*
 * Wraps the cloud SIM card client for the account API: listing the user's SIM cards, paging
 * conversations and messages, sending, resending and deleting messages, and shared-port activation
 * and info. Every public method follows the same shape. It creates an ApiResponseBase, awaits one
 * client call, copies the upstream payload into the account domain models when the response
 * reports Success, and otherwise replaces the upstream error with the one produced by
 * IErrorMapperService. Exceptions thrown by the client or by the mapping are caught in the method,
 * stored on the result and logged, so callers read Success and Error rather than handling
 * exceptions. The methods share no mutable state, and none needs to be called before another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CloudSimCard;
using BrideMex.ClientSdk.Customer.V1;
using BrideMex.Shared.Infrastructure.Extensions;
using KycStatus = BrideMex.ClientSdk.Customer.V1.KycStatus;

namespace BrideMex.Shared.Infrastructure.Services;

public class UserCloudSimCardsService : IUserCloudSimCardsService
{
    /// <summary>
    /// Client, error mapper and logger are injected once and only read afterwards, so one instance
    /// can serve concurrent calls as far as these dependencies allow.
    /// </summary>
    private readonly IUserCloudSimCardsClient _userCloudSimCardsClient;
    private readonly IErrorMapperService _errorMapperService;
    private readonly ILogger<UserCloudSimCardsService> _logger;

    public UserCloudSimCardsService(IUserCloudSimCardsClient userCloudSimCardsClient, IErrorMapperService errorMapperService, ILogger<UserCloudSimCardsService> logger)
    {
        _userCloudSimCardsClient = userCloudSimCardsClient;
        _errorMapperService = errorMapperService;
        _logger = logger;
    }
    /// <summary>
    /// Returns every SIM card item from a single upstream call, with no paging. A failed call
    /// leaves Data unset and fills Error instead.
    /// </summary>
    public async Task<ApiResponseBase<List<GetUserSimCardsResult>>> GetCloudSimCardsAsync()
    {
        var result = new ApiResponseBase<List<GetUserSimCardsResult>>();

        try
        {
            // The request carries no fields, so which user's cards are returned is decided by the
            // client's call context, not by this method.
            var request = new GetUserSimCardsRequest();
            var response = await _userCloudSimCardsClient.MyCloudSimCardsAsync(request);

            if (response.Success)
            {
                // KYC status is taken once from the response envelope and stamped onto every card,
                // so all items in one result share the same KycType. Any client value outside the
                // four listed cases maps to None, so a new upstream status shows up as None rather
                // than throwing.
                var kycType = response.Data.KycStatus switch
                {
                    KycStatus.None => Account.Domain.Enums.KycType.None,
                    KycStatus.ProgressNew => Account.Domain.Enums.KycType.ProgressNew,
                    KycStatus.Completed => Account.Domain.Enums.KycType.Completed,
                    KycStatus.Failed => Account.Domain.Enums.KycType.Failed,
                    _ => Account.Domain.Enums.KycType.None
                };

                result.Success = true;
                // DidType is a plain numeric cast, so it depends on both enums having the same
                // underlying values. PortType and BindingStatus are cast as nullable, so a missing
                // upstream value stays null. BindingStatusTtl is filled from the client's
                // PortExpirationAt.
                result.Data = response.Data.Items.Select(x => new GetUserSimCardsResult
                {
                    Id = x.Id,
                    DidType = (Account.Domain.Enums.DidType)x.DidType,
                    SimCardId = x.SimCardId,
                    IsActive = x.IsActive,
                    SimCardNumber = x.SimCardNumber,
                    UnreadMessages = x.UnreadMessages,
                    PortType = (CloudSimCardPortType?)x.PortType,
                    BindingStatus = (SimCardBindingStatus?)x.BindingStatus,
                    BindingStatusTtl = x.PortExpirationAt,
                    KycStatus = kycType,
                }).ToList();
            }
            else
            {
                // The mapper is awaited inside the try, so an exception it throws is caught below
                // and turned into an exception result instead of escaping.
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            // SetExceptionResult must run before logging, because LogServiceException receives
            // result.Error, which is only populated by that call.
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error);
        }

        return result;
    }
    /// <summary>
    /// The id selects whose conversations are listed; it is passed straight to the client with no
    /// checks.
    /// </summary>
    public async Task<ApiResponseBase<MetaResponse<GetConversationsResult>>> GetConversationsAsync(long id)
    {
        var result = new ApiResponseBase<MetaResponse<GetConversationsResult>>();
        
        try
        {
            // Only the first page of at most 1000 conversations is requested. Anything beyond that
            // is not returned, although Meta.Total still reports the full upstream count.
            var response = await _userCloudSimCardsClient.ConversationsGetAsync(
                id:id,
                pageNumber:1,
                pageSize:1000);

            if (response.Success)
            {
                result.Success = true;
                // Meta is copied field by field from the upstream page. For example, 1500
                // conversations would give Total 1500 but at most 1000 Items.
                result.Data = new MetaResponse<GetConversationsResult>()
                {
                    Meta = new Meta()
                    {
                        Total = response.Data.Meta.Total,
                        From = response.Data.Meta.From,
                        To = response.Data.Meta.To
                    },
                    Items = response.Data.Items.Select(x => new GetConversationsResult()
                    {
                        ConversationId = x.ConversationId,
                        Contact = x.Contact,
                        LastMessageText = x.LastMessageText,
                        LastMessageAt = x.LastMessageAt,
                        LastSeen = x.LastSeen,
                        HasNewMessages = x.HasNewMessages
                    }).ToList()
                };
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error);
        }

        return result;
    }
    public async Task<ApiResponseBase<MetaResponse<GetConversationMessagesResult>>> GetConversationMessagesAsync(Guid conversationId)
    {
        var result = new ApiResponseBase<MetaResponse<GetConversationMessagesResult>>();
        
        try
        {
            // As with conversations, this fetches one page of up to 1000 messages for the
            // conversation. Arguments are named, so their order here does not need to match the
            // client signature.
            var response = await _userCloudSimCardsClient.MessagesAsync(
                conversationId:conversationId,
                pageSize:1000,
                pageNumber:1);

            if (response.Success)
            {
                result.Success = true;
                // OutBoundStatus is converted by its enum name, not its number, via ToString and
                // ToNullableEnum. The null-conditional operator short-circuits the whole chain, so
                // a null upstream status gives a null OutBoundStatus without calling
                // ToNullableEnum.
                result.Data = new MetaResponse<GetConversationMessagesResult>()
                {
                    Meta = new Meta()
                    {
                        Total = response.Data.Meta.Total,
                        From = response.Data.Meta.From,
                        To = response.Data.Meta.To
                    },
                    Items = response.Data.Items.Select(x => new GetConversationMessagesResult()
                    {
                        Id = x.Id,
                        Text = x.Text,
                        CreatedAt = x.CreatedAt,
                        IsSender = x.IsSender,
                        OutBoundStatus = x.OutBoundStatus?.ToString().ToNullableEnum<SendMessageStatus>()
                    }).ToList()
                };
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error);
        }

        return result;
    }

    /// <summary>
    /// Forwards a conversation's last-seen timestamp. On success the upstream Data is passed
    /// through untyped as object.
    /// </summary>
    public async Task<ApiResponseBase<object>> UpdateLastSeenConversation(UpdateConversationLastSeenRequest request)
    {
        var result = new ApiResponseBase<object>();

        try
        {
            // The same Id goes both into the route argument and into the request body, so the two
            // always agree.
            var modelRequest = new UpdateLastSeenOfConversationRequest()
            {
                Id = request.Id,
                LastSeen = request.LastSeen
            };
            var response = await _userCloudSimCardsClient.ConversationsPutAsync(
                id:modelRequest.Id,
                request:modelRequest);

            if (response.Success)
            {
                result.Success = true;
                result.Data = response.Data;
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error);
        }

        return result;
    }

    /// <summary>
    /// Sends a message from the DID given by request.Id to request.Contact. The result gives the
    /// conversation the message landed in, the send status and any failure reason.
    /// </summary>
    public async Task<ApiResponseBase<SendNewMessageResult>> SendNewMessage(SendNewMessageRequest request)
    {
        var result = new ApiResponseBase<SendNewMessageResult>();

        try
        {
            // The caller's Id becomes DidId here; SendNewMessageRequest and the client's
            // SendMessageRequest use different names for this field.
            var modelRequest = new SendMessageRequest()
            {
                Message = request.Message,
                Contact = request.Contact,
                DidId = request.Id,
            };
            var response = await _userCloudSimCardsClient.SendMessageAsync(
                request:modelRequest);

            if (response.Success)
            {
                result.Success = true;
                // Status and FailedReason are converted by enum name, so the client and domain
                // enums must keep matching member names. Status uses ToEnum while FailedReason
                // uses ToNullableEnum, so only the failure reason is allowed to come back as null.
                result.Data = new SendNewMessageResult()
                {
                    ConversationId = response.Data.ConversationId,
                    Status = response.Data.Status.ToString().ToEnum<SendMessageStatus>(),
                    FailedReason = response.Data.FailedReason.ToString().ToNullableEnum<SendMessageFailureReasons>(),

                };
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error);
        }

        return result;
    }

    /// <summary>
    /// Deletes several conversations in one call. The id list is forwarded as given, with no check
    /// for null, empty or duplicate entries.
    /// </summary>
    public async Task<ApiResponseBase<object>> DeleteConversations(List<Guid> request)
    {
        var result = new ApiResponseBase<object>();

        try
        {
            var response = await _userCloudSimCardsClient.DeleteConversationsAsync(
                request:request);

            // Success carries no Data, so callers only learn whether the delete went through.
            if (response.Success)
            {
                result.Success = true;
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error);
        }

        return result;
    }

    /// <summary>
    /// Calls the client's HistoryAsync for the conversation id. Only success or the mapped error is
    /// reported.
    /// </summary>
    public async Task<ApiResponseBase<object>> ClearConversation(Guid id)
    {
        var result = new ApiResponseBase<object>();

        try
        {
            var response = await _userCloudSimCardsClient.HistoryAsync(
                id:id);

            if (response.Success)
            {
                result.Success = true;
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error);
        }

        return result;
    }

    /// <summary>
    /// Deletes the given message ids within one conversation. The list is forwarded without checks,
    /// and success returns no Data.
    /// </summary>
    public async Task<ApiResponseBase<object>> DeleteMessages(Guid conversationId, List<Guid> messageIds)
    {
        var result = new ApiResponseBase<object>();

        try
        {
            var response = await _userCloudSimCardsClient.DeleteMessagesAsync(
                conversationId:conversationId,
                request:messageIds);

            if (response.Success)
            {
                result.Success = true;
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error);
        }

        return result;
    }

    /// <summary>
    /// Wraps both ids into a single ResendMessageRequest body. The result only reports whether the
    /// client accepted the request.
    /// </summary>
    public async Task<ApiResponseBase<object>> ResendMessage(Guid conversationId, Guid messageId)
    {
        var result = new ApiResponseBase<object>();

        try
        {
            var request = new ResendMessageRequest()
            {
                ConversationId = conversationId,
                MessageId = messageId
            };
            var response = await _userCloudSimCardsClient.ResendMessageAsync(
                request:request);

            if (response.Success)
            {
                result.Success = true;
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error);
        }

        return result;
    }

    /// <summary>
    /// Requests shared-port activation for a SIM card. Success returns no Data.
    /// </summary>
    public async Task<ApiResponseBase<object>> ActivateSharedPort(Guid simCardId)
    {
        var result = new ApiResponseBase<object>();

        try
        {
            // The SIM card id is sent twice, in the body and as its string form in the id
            // argument, so both always name the same card.
            var modelRequest = new ActivateSharedSimCardRequest()
            {
                Id = simCardId
            };
            var response = await _userCloudSimCardsClient.ActivateSharedPortAsync(
                id:simCardId.ToString(),
                request:modelRequest);

            if (response.Success)
            {
                result.Success = true;
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error);
        }

        return result;
    }

    /// <summary>
    /// Reports when the shared port for a SIM card is expected to become available, and whether it
    /// is available now.
    /// </summary>
    public async Task<ApiResponseBase<SharedPortEstimatedTimeOfArrivalResult>> SharedPortEstimatedTimeOfArrival(Guid simCardId)
    {
        var result = new ApiResponseBase<SharedPortEstimatedTimeOfArrivalResult>();

        try
        {
            var response = await _userCloudSimCardsClient.SharedPortEstimatedTimeOfArrivalAsync(
                simCardId:simCardId);

            if (response.Success)
            {
                result.Success = true;
                // Ttl holds the upstream EstimatedActivationDate as is; nothing is computed from
                // it here.
                result.Data = new SharedPortEstimatedTimeOfArrivalResult()
                {
                    Ttl = response.Data.EstimatedActivationDate ,
                    IsAvailableNow = response.Data.IsAvailableNow
                };
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error);
        }

        return result;
    }

    /// <summary>
    /// Returns a SIM card's expiry date and, when the upstream provides it, its shared-SIM usage
    /// counters.
    /// </summary>
    public async Task<ApiResponseBase<CloudSimInfoResult>> GetInfo(Guid simCardId)
    {
        var result = new ApiResponseBase<CloudSimInfoResult>();

        try
        {
            var response = await _userCloudSimCardsClient.InfoAsync(
                simCardId:simCardId);

            if (response.Success)
            {
                result.Success = true;
                result.Data = new CloudSimInfoResult()
                {
                    ExpiresAt = response.Data.ExpiresAt,
                };

                // SharedSimInfo is only assigned when the upstream sends it. Otherwise the
                // property is left as CloudSimInfoResult initializes it, so callers must expect a
                // card without shared-SIM data.
                if (response.Data.SharedSimInfo is not null)
                {
                    result.Data.SharedSimInfo = new SharedSimActivationResult()
                    {
                        MaximumCount = response.Data.SharedSimInfo.MaximumCount,
                        UsedCount = response.Data.SharedSimInfo.UsedCount
                    };
                }
            }
            else
            {
                result.Error = await _errorMapperService.Map(response.Error);
            }
        }
        catch (Exception ex)
        {
            result.SetExceptionResult(ex);
            _logger.LogServiceException(ex, result.Error);
        }

        return result;
    }
}
