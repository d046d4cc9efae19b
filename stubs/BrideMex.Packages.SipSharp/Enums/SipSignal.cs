// Stand-in for BrideMex.Packages.SipSharp (the maker's SIP/WebRTC phone library; no SIP server can
// be had): the SIP signals its handlers receive.
namespace BrideMex.Packages.SipSharp.Enums;

public enum SipSignal
{
    InviteSent,
    InviteReceived,
    InviteRejected,
    Trying,
    EarlyMedia,
    Answered,
    OnHold,
    UnHold,
    Bye,
    Failed,
}
