namespace BrideMex.Account.Domain.Models.Contact;

/// <summary>
/// Where the contact service and its SignalR hub are.
/// </summary>
public class ContactSettings
{
    public string BaseAddress { get; set; } = string.Empty;
    public string HubAddress { get; set; } = string.Empty;
}
