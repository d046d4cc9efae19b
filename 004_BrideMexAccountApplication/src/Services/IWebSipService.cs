/*
 * Declares a SIP calling client. It registers using SipSettings, places, answers, rejects and ends
 * calls, and keeps incoming and active calls in two lists. Events tell listeners when either list
 * changes, when an active call ends, and when camera or microphone state changes. Some per-call
 * actions take a call id string and others take an ActiveCall object.
 */
using BrideMex.Account.Domain.Models.Calls;
using BrideMex.Account.Domain.Models.Sip;

namespace BrideMex.Account.Application.Services;

public interface IWebSipService
{
    SipSettingsModel SipSettings { get; set; }
    bool SipIsRegistered { get; set; }
    /// <summary>
    /// Calling has only a getter, unlike SipIsRegistered, so callers can read it but not set it.
    /// </summary>
    bool Calling { get; }

    event Action OnActiveCallsChange;
    event Action OnIncomingCallsChange;
    event Action<ActiveCall> OnActiveCallEnd;
    event Action<bool> OnRemoteCameraStatusChanged;
    event Action<bool> OnLocalCameraStatusChanged;
    event Action<bool> OnRemoteMicrophoneStatusChanged;
    /// <summary>
    /// Holds a call id as a string, the same kind of id that GetActiveCall, HangUp, Answer and
    /// SendDtmf take.
    /// </summary>
    string CurrentActiveCallId { get; set; }

    List<ActiveCall> IncomingCalls { get; }
    List<ActiveCall> ActiveCalls { get; }
    
    public Task Register();
    public Task Call(string to, bool? isVideoCall);
    public ActiveCall GetActiveCall(string id);
    public Task HangUp(string id);
    public Task Answer(string id);
    public Task Reject(string id);
    public Task Hold(ActiveCall activeCall);
    public Task UnHold(ActiveCall activeCall);
    public Task Mute(ActiveCall activeCall);
    public Task UnMute(ActiveCall activeCall);
    public Task CameraOn(ActiveCall activeCall);
    public Task CameraOff(ActiveCall activeCall);
    public Task HoldAndAnswer(string id);
    public Task HangUpAndAnswer(string id);
    public Task SendDtmf(string id, string dtmf);
    public Task SetOutputDevice(string deviceId);
    public Task Disconnect();
}
