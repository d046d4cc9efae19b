namespace BrideMex.Account.Domain.Models;

/// <summary>
/// An SMS pushed by the notifications hub as it arrives.
/// </summary>
public class InboxMessageNotification
{
    public long DidId { get; set; }
    public Guid ConversationId { get; set; }
    public string From { get; set; } = string.Empty;
    public string Text { get; set; } = string.Empty;
    public DateTime Time { get; set; }
}
