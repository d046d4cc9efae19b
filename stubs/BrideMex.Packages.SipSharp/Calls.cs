// Stand-in for BrideMex.Packages.SipSharp (the maker's SIP/WebRTC phone library; no SIP server can
// be had): the calls it hands to its callers.
namespace BrideMex.Packages.SipSharp;

/// <summary>An incoming call as reported to the incoming-call handler.</summary>
public record Call(string Id, string User, string? DisplayName);

/// <summary>A call placed by ISipSharp.Call; User is the dialled target.</summary>
public record OutgoingCall(string Id, string User);
