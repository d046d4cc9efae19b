/*
 * Returns a new SIP connection settings object with fixed values on each call, covering host,
 * port, codec list, credentials, WebSocket URL and realm, for code that needs SIP configuration.
 */
using BrideMex.Account.Domain.Models.Sip;

namespace BrideMex.Shared.FakeInfrastructure.FakeData
{
    public static class SipFakeData
    {
        public static SipSettingsModel GetSipSettingsSample()
        {
            return new()
            {
                Host = "voip-dev.example",
                Port = 5061,
                Codecs = "ulaw,alaw,g729,opus",
                Username = "9001",
                Password = "<sip-password>",
                WebSocketUrl = "wss://switch.example:8086",
                Realm = "switch.example",
            };
        }
    }
}
