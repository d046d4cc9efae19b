/*
 * A Blazor page that requires an authorized user and reads the Id and ConversationId query values.
 * It puts the Sms component inside DashboardWrapper's Body and passes each private method to it as
 * a delegate parameter. Each method forwards one call to the injected cloud SIM card service. This
 * page decides no call order: the Sms component chooses when to call each delegate.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.CloudSimCard;

namespace BrideMex.SharedUI.Pages;

[Authorize]
[Route(ROUTE)]
public class SmsPage : ComponentBase
{
    private const string ROUTE = "sms";

    /// <summary>
    /// Filled from the query string, for example ?id=42. Blazor matches query names
    /// case-insensitively, and a missing value leaves the long at 0. The value goes unchanged to
    /// Sms.
    /// </summary>
    [Parameter] [SupplyParameterFromQuery] public long Id { get; set; }

    /// <summary>
    /// Kept as a raw string and turned into a Guid only when passed to Sms in BuildRenderTree, so
    /// it is parsed again on every render.
    /// </summary>
    [Parameter] [SupplyParameterFromQuery] public string ConversationId { get; set; } = string.Empty;

    /// <summary>
    /// The only dependency. Every wrapper below forwards to it and returns its task unawaited, so
    /// results and exceptions reach the Sms component that awaits the delegate.
    /// </summary>
    [Inject] private IUserCloudSimCardsService UserCloudSimCardsService { get; set; }

    private Task<ApiResponseBase<List<GetUserSimCardsResult>>> GetSmsCloudSimCards()
    {
        return UserCloudSimCardsService.GetCloudSimCardsAsync();
    }

    private Task<ApiResponseBase<MetaResponse<GetConversationsResult>>> GetConversations(long id)
    {
        return UserCloudSimCardsService.GetConversationsAsync(id);
    }

    private Task<ApiResponseBase<MetaResponse<GetConversationMessagesResult>>> GetConversationMessages(Guid messageId)
    {
        return UserCloudSimCardsService.GetConversationMessagesAsync(messageId);
    }

    private Task<ApiResponseBase<object>> LastSeenUpdate(UpdateConversationLastSeenRequest request)
    {
        return UserCloudSimCardsService.UpdateLastSeenConversation(request);
    }

    private Task<ApiResponseBase<SendNewMessageResult>> SendNewMessage(SendNewMessageRequest request)
    {
        return UserCloudSimCardsService.SendNewMessage(request);
    }

    private Task<ApiResponseBase<object>> DeleteConversations(List<Guid> request)
    {
        return UserCloudSimCardsService.DeleteConversations(request);
    }

    private Task<ApiResponseBase<object>> ClearConversation(Guid id)
    {
        return UserCloudSimCardsService.ClearConversation(id);
    }

    private Task<ApiResponseBase<object>> DeleteMessages(Guid conversationId, List<Guid> messageIds)
    {
        return UserCloudSimCardsService.DeleteMessages(conversationId, messageIds);
    }

    /// <summary>
    /// The second argument is a single Guid, despite its plural name, and goes straight through to
    /// ResendMessage.
    /// </summary>
    private Task<ApiResponseBase<object>> ResendMessageAsync(Guid conversationId, Guid messageIds)
    {
        return UserCloudSimCardsService.ResendMessage(conversationId, messageIds);
    }

    private Task<ApiResponseBase<object>> ActivateSharedPort(Guid simCardId)
    {
        return UserCloudSimCardsService.ActivateSharedPort(simCardId);
    }

    private Task<ApiResponseBase<SharedPortEstimatedTimeOfArrivalResult>> SharedPortEstimatedTimeOfArrival(Guid simCardId)
    {
        return UserCloudSimCardsService.SharedPortEstimatedTimeOfArrival(simCardId);
    }

    private Task<ApiResponseBase<CloudSimInfoResult>> GetSimCardInfo(Guid simCardId)
    {
        return UserCloudSimCardsService.GetInfo(simCardId);
    }

    /// <summary>
    /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders. Keep
    /// them constant per call site and never compute them, or updates may recreate elements or
    /// mismatch them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Components.DashboardWrapper>(0);
        // The lambda becomes DashboardWrapper's Body fragment, so everything below renders
        // wherever the wrapper places Body.
        builder.AddAttribute(1, "Body", (RenderFragment)(body =>
        {
            body.OpenElement(2, "div");
            body.AddAttribute(3, "class", "d-flex");
            body.OpenElement(4, "div");
            body.AddAttribute(5, "class", "sms-wrapper");
            body.OpenElement(6, "div");
            body.AddAttribute(7, "class", "app__content--inner");
            // Each parameter name string must match a parameter property on the Sms component, or
            // setting parameters fails at runtime.
            body.OpenComponent<Components.Sms.Sms>(8);
            // A new delegate instance is built on each render. Blazor cannot prove delegates
            // unchanged, so Sms gets its parameters set again whenever this page re-renders.
            body.AddComponentParameter(9, "GetSmsCloudSimCards",
                new Func<Task<ApiResponseBase<List<GetUserSimCardsResult>>>>(GetSmsCloudSimCards));
            body.AddComponentParameter(10, "GetConversations",
                new Func<long, Task<ApiResponseBase<MetaResponse<GetConversationsResult>>>>(GetConversations));
            body.AddComponentParameter(11, "GetConversationMessages",
                new Func<Guid, Task<ApiResponseBase<MetaResponse<GetConversationMessagesResult>>>>(GetConversationMessages));
            body.AddComponentParameter(12, "LastSeenUpdate",
                new Func<UpdateConversationLastSeenRequest, Task<ApiResponseBase<object>>>(LastSeenUpdate));
            body.AddComponentParameter(13, "SendNewMessage",
                new Func<SendNewMessageRequest, Task<ApiResponseBase<SendNewMessageResult>>>(SendNewMessage));
            body.AddComponentParameter(14, "Id", Id);
            body.AddComponentParameter(15, "DeleteConversations",
                new Func<List<Guid>, Task<ApiResponseBase<object>>>(DeleteConversations));
            body.AddComponentParameter(16, "ClearConversation",
                new Func<Guid, Task<ApiResponseBase<object>>>(ClearConversation));
            body.AddComponentParameter(17, "DeleteMessages",
                new Func<Guid, List<Guid>, Task<ApiResponseBase<object>>>(DeleteMessages));
            body.AddComponentParameter(18, "ConversationId", ConversationId.ToGuid());
            body.AddComponentParameter(19, "ActivateSharedPort",
                new Func<Guid, Task<ApiResponseBase<object>>>(ActivateSharedPort));
            body.AddComponentParameter(20, "SharedPortEstimatedTimeOfArrival",
                new Func<Guid, Task<ApiResponseBase<SharedPortEstimatedTimeOfArrivalResult>>>(SharedPortEstimatedTimeOfArrival));
            body.AddComponentParameter(21, "ResendMessageAsync",
                new Func<Guid, Guid, Task<ApiResponseBase<object>>>(ResendMessageAsync));
            body.AddComponentParameter(22, "GetSimCardInfo",
                new Func<Guid, Task<ApiResponseBase<CloudSimInfoResult>>>(GetSimCardInfo));
            // Closing runs in reverse order of opening: the Sms component, then the three nested
            // divs. An unbalanced open or close makes the render tree invalid.
            body.CloseComponent();
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();
        }));
        // Closes DashboardWrapper, which was opened at sequence 0.
        builder.CloseComponent();
    }
}
