/*
 * Gives the SIP calling interface a do-nothing implementation. Every call-control method returns a
 * completed task, and the two call lists start empty with no code here adding to them. None of the
 * six events is raised by this class, so subscribers never hear from it. SipIsRegistered, Calling
 * and CurrentActiveCallId only hold what callers write.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.Calls;
using BrideMex.Account.Domain.Models.Sip;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices;

public class FakeWebSipService : IWebSipService
{
    public bool SipIsRegistered { get; set; }
    public List<ActiveCall> IncomingCalls { get; } = new();
    public List<ActiveCall> ActiveCalls { get; } = new();
    public event Action? OnActiveCallsChange;
    public event Action? OnIncomingCallsChange;
    public event Action<ActiveCall>? OnActiveCallEnd;
    public event Action<bool>? OnRemoteCameraStatusChanged;
    public event Action<bool>? OnLocalCameraStatusChanged;
    public event Action<bool>? OnRemoteMicrophoneStatusChanged;
    public bool Calling { get; set; }

    /// <summary>
    /// Starts as a default SipSettingsModel rather than the SipFakeData sample, and Register does
    /// not read it.
    /// </summary>
    public SipSettingsModel SipSettings { get; set; } = new SipSettingsModel();

    public Task Register() => Task.CompletedTask;

    public Task Call(string to, bool? isVideoCall) => Task.CompletedTask;

    public Task Hold(ActiveCall activeCall) => Task.CompletedTask;

    public Task UnHold(ActiveCall activeCall) => Task.CompletedTask;

    public Task Mute(ActiveCall activeCall) => Task.CompletedTask;

    public Task UnMute(ActiveCall activeCall) => Task.CompletedTask;

    public Task CameraOn(ActiveCall activeCall) => Task.CompletedTask;

    public Task CameraOff(ActiveCall activeCall) => Task.CompletedTask;

    /// <summary>
    /// Returns null for any id, even one a caller has added to IncomingCalls or ActiveCalls.
    /// </summary>
    public ActiveCall? GetActiveCall(string id) => null;

    public Task HangUp(string id) => Task.CompletedTask;

    public Task Answer(string id) => Task.CompletedTask;

    public Task Reject(string id) => Task.CompletedTask;

    public Task SendDtmf(string id, string dtmf) => Task.CompletedTask;

    public Task SetOutputDevice(string deviceId) => Task.CompletedTask;

    public string CurrentActiveCallId { get; set; } = string.Empty;

    public Task Disconnect() => Task.CompletedTask;

    public Task HoldAndAnswer(string id) => Task.CompletedTask;

    public Task HangUpAndAnswer(string id) => Task.CompletedTask;
}
