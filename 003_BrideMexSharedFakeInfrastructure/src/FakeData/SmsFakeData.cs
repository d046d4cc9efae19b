/*
 * Serves SIM cards, conversations and messages from static lists, and records sent messages so
 * that later reads include them. AddSentMessage finds or creates a conversation through
 * GetConversationsAsync, updates it and logs the message. GetConversationsAsync and
 * GetConversationMessagesAsync then place these recorded items ahead of the seeded samples. The
 * recorded lists are static and only grow, so their contents last for the process and are shared
 * by every caller. Seeded timestamps are read from UtcNow once, when the type is first
 * initialized, so they drift further into the past as the process runs.
 */
using BrideMex.Account.Application.Common.Utilities;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.CloudSimCard;

namespace BrideMex.Shared.FakeInfrastructure.FakeData;

/// <summary>
/// The SIM card getter returns the static list itself; conversations and messages come as new
/// lists, so a caller that changes one changes nothing later calls see.
/// </summary>
public static class SmsFakeData
{
    /// <summary>
    /// The first card in this list is the one GetConversationsAsync compares ids against via
    /// First(). Reordering it changes which card gets the seeded conversations.
    /// </summary>
    private static readonly List<GetUserSimCardsResult> _simCards = new()
    {
        new()
        {
            // With this id, GetConversationsAsync(1) returns the seeded conversations. Id 2
            // returns only what sends to it created.
            Id = 1,
            SimCardId = Guid.Parse("7E0C6C33-74F0-4A8A-8B9B-120DCB09C711"),
            IsActive = true,
            PortType = CloudSimCardPortType.Ab160A,
            SimCardNumber = "+31 7 10000084",
            KycStatus = KycType.VerifiedKyc,
            UnreadMessages = 2,
            BindingStatus = SimCardBindingStatus.BoundAndConnected
        },
        new() 
        { 
            Id = 2,
            SimCardId = Guid.Parse("7E0C6C33-74F0-4A8A-8B9B-120DCB09C712"),
            IsActive = true,
            PortType = CloudSimCardPortType.Ab24A,
            SimCardNumber = "+31 7 10000085",
            KycStatus = KycType.VerifiedKyc,
            UnreadMessages = 1,
            BindingStatus = SimCardBindingStatus.BoundPendingConnectionStatus
        }
    };

    /// <summary>
    /// Seeded conversations of the first card, in order from newest to oldest: now, 5 minutes, 3
    /// hours and 30 hours back. The last entry sets only its id and contact, so it has no last
    /// message text or time.
    /// </summary>
    private static readonly List<GetConversationsResult> _firstSimConversations =
    [
        new()
        {
            // GetConversationMessagesAsync matches this id through First() to return the sample
            // messages. Moving this entry changes which conversation has them.
            ConversationId = Guid.Parse("2CC1928B-5A7C-4EB5-885B-5F1536903521"),
            Contact = "+1 (212) 345-6780",
            HasNewMessages = true,
            LastMessageText = "Hello, this is a test message from Jean Doe to +31 6-------------",
            LastMessageAt = DateTime.UtcNow
        },
        new()     
        {
            ConversationId = Guid.Parse("2CC1928B-5A7C-4EB5-885B-5F1536903522"),
            Contact = "+1 (212) 345-6781",
            HasNewMessages = false,
            LastMessageText = "Hello, this is a test message from Jean Doe to +31 6-------------",
            LastMessageAt = DateTime.UtcNow.AddMinutes(-5)
        },
        new() 
        { 
            ConversationId = Guid.Parse("2CC1928B-5A7C-4EB5-885B-5F1536903523"),
            Contact = "+1 (212) 345-6782",
            HasNewMessages = false,
            LastMessageText = "Hello, this is a test message from Jean Doe to +31 6-------------",
            LastMessageAt = DateTime.UtcNow.AddHours(-3)
        },
        new() 
        { 
            ConversationId = Guid.Parse("2CC1928B-5A7C-4EB5-885B-5F1536903524"),
            Contact = "+1 (212) 345-6783",
            HasNewMessages = false,
            LastMessageText = "Hello, this is a test message from Jean Doe to +31 6-------------",
            LastMessageAt = DateTime.UtcNow.AddHours(-30)
        },
        new() 
        { 
            ConversationId = Guid.Parse("2CC1928B-5A7C-4EB5-885B-5F1536903525"),
            Contact = "+1 (212) 345-6784"
        }
    ];

    /// <summary>
    /// Conversations that a message to a new number opened, newest first, with their SIM card's id.
    /// </summary>
    private static readonly List<(long SimCardId, GetConversationsResult Conversation)> _sentConversations = [];

    /// <summary>
    /// Messages sent through the fake, newest first, with their conversation's id.
    /// </summary>
    private static readonly List<(Guid ConversationId, GetConversationMessagesResult Message)> _sentMessages = [];

    /// <summary>
    /// Any id other than the first card's gets only the conversations its sent messages opened.
    /// For example, id 2 starts with [] even though that card reports one unread message.
    /// </summary>
    public static List<GetConversationsResult> GetConversationsAsync(long id) =>
        [.. _sentConversations.Where(c => c.SimCardId == id).Select(c => c.Conversation), .. id != _simCards.First().Id
            ? []
            : _firstSimConversations];

    /// <summary>
    /// Keeps a sent message in the SIM card's conversation with that number, or in a new one when
    /// there is none, and gives that conversation's id.
    /// </summary>
    public static Guid AddSentMessage(long simCardId, string contact, string text)
    {
        // Find returns the stored conversation object, not a copy, so the update below changes
        // what later GetConversationsAsync calls show. Contacts match after NormalizePhoneNumber
        // on both sides. For example, sending on card 1 to "+1 (212) 345-6780" finds the first
        // seeded conversation and moves no entry.
        var conversation = GetConversationsAsync(simCardId).Find(c => c.Contact.NormalizePhoneNumber() == contact.NormalizePhoneNumber());
        // No conversation exists for this number on this card, including every send to a card
        // other than the first that has not been sent to before.
        if (conversation is null)
        {
            // The new conversation has HasNewMessages left unset. Only its text and time are
            // filled in below.
            conversation = new() { ConversationId = Guid.NewGuid(), Contact = contact };
            // Inserting at index 0 keeps the list newest first. Keeping the card id lets
            // GetConversationsAsync return the conversation only for that card.
            _sentConversations.Insert(0, (simCardId, conversation));
        }

        (conversation.LastMessageText, conversation.LastMessageAt) = (text, DateTime.UtcNow);

        // The message is recorded as sent by the user with status Sent and a fresh id. Index 0
        // keeps a conversation's newest message first in GetConversationMessagesAsync.
        _sentMessages.Insert(0, (conversation.ConversationId, new() { Id = Guid.NewGuid(), IsSender = true, CreatedAt = DateTime.UtcNow, Text = text, OutBoundStatus = SendMessageStatus.Sent }));
        // Passing this id to GetConversationMessagesAsync returns the message just stored.
        return conversation.ConversationId;
    }

    /// <summary>
    /// Removing or reordering cards here also changes which id GetConversationsAsync treats as the
    /// first card.
    /// </summary>
    public static List<GetUserSimCardsResult> GetSmsCloudSimCards() => _simCards;

    /// <summary>
    /// Sample messages of the first seeded conversation, ordered from newest to oldest. They mix
    /// statuses, and include received messages (IsSender false) and long texts built by repeating a
    /// phrase 10 or 20 times. Only the first item sets Id.
    /// </summary>
    private static readonly List<GetConversationMessagesResult> _firstConversationMessages =
    [
        new()
        {
            // The id is created once, at type initialization, so it is new in each process but
            // stable across calls.
            Id = Guid.NewGuid(),
            IsSender = true,
            CreatedAt = DateTime.UtcNow.AddMinutes(-5),
            Text = "Hello, this is a test message from +1 (212) 345-6789 to +31 7 10000084",
            OutBoundStatus = SendMessageStatus.Delivered
        },
        new()
        {
            IsSender = true,
            CreatedAt = DateTime.UtcNow.AddMinutes(-70),
            Text = "Hello, this is a test message from +1 (212) 345-6789 to +31 7 10000084",
            OutBoundStatus = SendMessageStatus.Queued
        },
        new()
        {
            IsSender = true,
            CreatedAt = DateTime.UtcNow.AddMinutes(-700),
            Text = "Hello, this is a test message from +1 (212) 345-6789 to +31 7 10000084",
            OutBoundStatus = SendMessageStatus.Failed
        },

        new()
        {
            IsSender = true,
            CreatedAt = DateTime.UtcNow.AddMinutes(-7000),
            Text = string.Concat(Enumerable.Repeat("Hello, this is a test message ", 10)),
            OutBoundStatus = SendMessageStatus.Pending
        },
        new()
        {
            IsSender = true,
            CreatedAt = DateTime.UtcNow.AddMinutes(-7000),
            Text = string.Concat(Enumerable.Repeat("Hello, this is a test message ", 10)),
            OutBoundStatus = SendMessageStatus.Pending
        },
        new()
        {
            IsSender = true,
            CreatedAt = DateTime.UtcNow.AddMinutes(-7000),
            Text = string.Concat(Enumerable.Repeat("Hello, this is a test message ", 10)),
            OutBoundStatus = SendMessageStatus.Pending
        },
        new()
        {
            IsSender = true,
            CreatedAt = DateTime.UtcNow.AddMinutes(-7000),
            Text = string.Concat(Enumerable.Repeat("Hello, this is a test message ", 10)),
            OutBoundStatus = SendMessageStatus.Pending
        },
        new()
        {
            IsSender = false,
            CreatedAt = DateTime.UtcNow.AddMinutes(-7000),
            Text = string.Concat(Enumerable.Repeat("Hello, this is a test message ", 10)),
            OutBoundStatus = SendMessageStatus.Pending
        },
        new()
        {
            IsSender = true,
            CreatedAt = DateTime.UtcNow.AddMinutes(-7000),
            Text = string.Concat(Enumerable.Repeat("Hello, this is a test message ", 10)),
            OutBoundStatus = SendMessageStatus.Pending
        },
        new()
        {
            IsSender = false,
            CreatedAt = DateTime.UtcNow.AddMinutes(-7000),
            Text = string.Concat(Enumerable.Repeat("Hello, this is a test message ", 10)),
            OutBoundStatus = SendMessageStatus.Pending
        },
        new()
        {
            IsSender = true,
            CreatedAt = DateTime.UtcNow.AddMinutes(-7000),
            Text = string.Concat(Enumerable.Repeat("Hello, this is a test message ", 10)),
            OutBoundStatus = SendMessageStatus.Pending
        },
        new()
        {
            IsSender = false,
            CreatedAt = DateTime.UtcNow.AddMinutes(-7000),
            Text = string.Concat(Enumerable.Repeat("Hello, this is a test message ", 20)),
            OutBoundStatus = SendMessageStatus.Pending
        }
    ];

    /// <summary>
    /// A conversation's sent messages come first. Only the first conversation's Guid yields sample
    /// messages; any other Guid, including Guid.Empty, gets only its sent ones.
    /// </summary>
    public static List<GetConversationMessagesResult> GetConversationMessagesAsync(Guid conversationId)
        => [.. _sentMessages.Where(m => m.ConversationId == conversationId).Select(m => m.Message), .. conversationId != _firstSimConversations.First().ConversationId
            ? []
            : _firstConversationMessages];
}
