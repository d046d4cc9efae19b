// Stand-in for BrideMex.Packages.SipSharp (the maker's SIP/WebRTC phone library; no SIP server can
// be had): the phone service WebSipService drives.
using BrideMex.Packages.SipSharp.Enums;

namespace BrideMex.Packages.SipSharp;

public interface ISipSharp
{
    /// <summary>Registers the line; the handlers then receive the SIP signals of its calls.</summary>
    Task Register(string username, string password, string realm, string webSocketUrl,
        Func<Call, SipSignal, Task> incomingCallHandler,
        Func<string, SipSignal, Task> activeCallHandler,
        Func<string, SipSignal, string, Task> outgoingCallHandler,
        Func<string, bool, Task> localCameraStatusHandler,
        Func<string, bool, Task> remoteCameraStatusHandler,
        Func<bool, Task> remoteMuteStatusHandler);

    Task<OutgoingCall> Call(string to, bool? isVideoCall, string? host);

    Task Accept(string id);
    Task Reject(string id);
    Task HangUp(string id);
    Task Hold(string id);
    Task UnHold(string id);
    Task Mute(string id);
    Task UnMute(string id);
    Task CameraOn(string id);
    Task CameraOff(string id);
    Task SendDtmf(string id, string dtmf);
    Task SetOutputDevice(string deviceId);
    Task Disconnect();
}
