/*
 * A settings holder with no logic for host, port, codecs, credentials, realm, WebSocket, callback
 * hub and core switch addresses; its strings start empty rather than null and Port at zero.
 */
namespace BrideMex.Account.Domain.Models.Sip;

public class SipSettingsModel
{
    public string Host { get; set; } = string.Empty;
    public int Port { get; set; }
    public string Codecs { get; set; } = string.Empty;
    public string Username { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public string WebSocketUrl { get; set; } = string.Empty;
    public string Realm { get; set; } = string.Empty;
    public string CallbackHubUrl { get; set; } = string.Empty;
    public string CoreSwitchHost { get; set; } = string.Empty;
}
