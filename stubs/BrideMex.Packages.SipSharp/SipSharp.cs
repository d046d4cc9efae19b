// Stand-in for BrideMex.Packages.SipSharp (the maker's SIP/WebRTC phone library; no SIP server can
// be had): no SIP server is reached. Calls are kept here and the signals WebSipService handles are
// raised as a server would: a placed call reports InviteSent, Trying and then Answered; HangUp
// reports Bye, Hold OnHold, UnHold UnHold and the camera switches the local camera status. A call
// rings in as a server's invite would through the [JSInvokable] RingIn, from the browser's console:
// DotNet.invokeMethodAsync('BrideMex.Packages.SipSharp', 'RingIn', '+60123456789', 'Jane Roe')
// raises InviteReceived on the registered incoming-call handler (the display name may be null);
// Accept then reports Answered. The remote-status handlers are never raised.
using BrideMex.Packages.SipSharp.Enums;
using Microsoft.JSInterop;

namespace BrideMex.Packages.SipSharp;

public class SipSharp : ISipSharp
{
    // The pause before each signal of a placed call, so the caller has its call listed first.
    private static readonly TimeSpan SignalDelay = TimeSpan.FromMilliseconds(500);

    private readonly HashSet<string> _calls = [];
    // Static, since the browser reaches only static [JSInvokable] methods; the app registers one line.
    private static Func<Call, SipSignal, Task>? _incomingCallHandler;
    private Func<string, SipSignal, Task>? _activeCallHandler;
    private Func<string, SipSignal, string, Task>? _outgoingCallHandler;
    private Func<string, bool, Task>? _localCameraStatusHandler;

    public Task Register(string username, string password, string realm, string webSocketUrl,
        Func<Call, SipSignal, Task> incomingCallHandler,
        Func<string, SipSignal, Task> activeCallHandler,
        Func<string, SipSignal, string, Task> outgoingCallHandler,
        Func<string, bool, Task> localCameraStatusHandler,
        Func<string, bool, Task> remoteCameraStatusHandler,
        Func<bool, Task> remoteMuteStatusHandler)
    {
        _incomingCallHandler = incomingCallHandler;
        _activeCallHandler = activeCallHandler;
        _outgoingCallHandler = outgoingCallHandler;
        _localCameraStatusHandler = localCameraStatusHandler;
        return Task.CompletedTask;
    }

    public Task<OutgoingCall> Call(string to, bool? isVideoCall, string? host)
    {
        Func<string, SipSignal, string, Task> handler = _outgoingCallHandler ?? throw NotRegistered();
        string id = Guid.NewGuid().ToString();
        lock (_calls)
            _calls.Add(id);

        _ = ReportOutgoing(id, handler);
        return Task.FromResult(new OutgoingCall(id, to));
    }

    [JSInvokable]
    public static Task RingIn(string user, string? displayName) =>
        (_incomingCallHandler ?? throw NotRegistered())(new Call(Guid.NewGuid().ToString(), user, displayName), SipSignal.InviteReceived);

    public Task Accept(string id)
    {
        lock (_calls)
            _calls.Add(id);
        return ActiveCallHandler(id, SipSignal.Answered);
    }

    public Task Reject(string id)
    {
        lock (_calls)
            _calls.Remove(id);
        return Task.CompletedTask;
    }

    public Task HangUp(string id)
    {
        lock (_calls)
            _calls.Remove(id);
        return ActiveCallHandler(id, SipSignal.Bye);
    }

    public Task Hold(string id) => ActiveCallHandler(id, SipSignal.OnHold);

    public Task UnHold(string id) => ActiveCallHandler(id, SipSignal.UnHold);

    public Task Mute(string id) => Task.CompletedTask;

    public Task UnMute(string id) => Task.CompletedTask;

    public Task CameraOn(string id) => (_localCameraStatusHandler ?? throw NotRegistered())(id, true);

    public Task CameraOff(string id) => (_localCameraStatusHandler ?? throw NotRegistered())(id, false);

    public Task SendDtmf(string id, string dtmf) => Task.CompletedTask;

    public Task SetOutputDevice(string deviceId) => Task.CompletedTask;

    public Task Disconnect()
    {
        lock (_calls)
            _calls.Clear();
        _incomingCallHandler = null;
        _activeCallHandler = null;
        _outgoingCallHandler = null;
        _localCameraStatusHandler = null;
        return Task.CompletedTask;
    }

    private Task ActiveCallHandler(string id, SipSignal signal) => (_activeCallHandler ?? throw NotRegistered())(id, signal);

    // Stops early once the call is hung up or the line disconnected.
    private async Task ReportOutgoing(string id, Func<string, SipSignal, string, Task> handler)
    {
        foreach ((SipSignal signal, string reason) in new[] { (SipSignal.InviteSent, "Calling"), (SipSignal.Trying, "Trying"), (SipSignal.Answered, "Answered") })
        {
            await Task.Delay(SignalDelay);
            lock (_calls)
                if (!_calls.Contains(id))
                    return;
            await handler(id, signal, reason);
        }
    }

    private static InvalidOperationException NotRegistered() => new("The line is not registered.");
}
