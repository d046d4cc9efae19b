/*
 * Wraps an ISipSharp line for a Blazor page and keeps two lists that the UI watches through change
 * events: calls that are ringing and calls that are live or held. Register fetches the user's SIP
 * settings and hands the library six callbacks, and from then on the handlers update both lists as
 * signals arrive. User actions such as Call, Answer, Hold, Mute and the two combined answer
 * methods use the ActivatingCall, Holding and Muting flags to refuse overlapping work, and they
 * reset those flags before rethrowing a failure. Hold, UnHold and HangUpAndAnswer wait on a
 * TaskAction until the matching signal handler completes or cancels it, and only one hold wait and
 * one hang-up wait are tracked at a time.
 */
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Account.Domain.Models.Calls;
using BrideMex.Account.Domain.Models.Sip;
using Fluxor;
using Microsoft.AspNetCore.Components;
using Blazored.LocalStorage;
using BrideMex.Web.Infrastructure.Stores.Profile;
using BrideMex.Web.Infrastructure.Stores.Token;
using BrideMex.Packages.SipSharp;
using BrideMex.Packages.SipSharp.Enums;

namespace BrideMex.Web.Infrastructure.Services;

public class WebSipService(
    ISipSharp sipSharp,
    NavigationManager navigationManager,
    IUserInfoService userInformationService,
    ILocalStorageService localStorageService,
    IState<ProfileState> profileState,
    IState<TokenInfoState> tokenInfoState)
    : IWebSipService
{
    /// <summary>
    /// Holds calls that have rung but have not been answered. OnlyAnswer moves the same object from
    /// this list into ActiveCalls.
    /// </summary>
    public List<ActiveCall> IncomingCalls { get; private set; } = [];
    public event Action? OnIncomingCallsChange;

    /// <summary>
    /// Includes held calls. Call, Answer and UnHold refuse to act while an un-held call exists, and
    /// the combined answer methods hold or end that call first, so normally at most one entry is
    /// not on hold.
    /// </summary>
    public List<ActiveCall> ActiveCalls { get; private set; } = [];
    public event Action? OnActiveCallsChange;
    /// <summary>
    /// Raised when a call ends by Bye or rejection, unless it is the hang-up that HangUpAndAnswer
    /// is waiting for. The call is still in ActiveCalls when this fires.
    /// </summary>
    public event Action<ActiveCall>? OnActiveCallEnd;
    public event Action<bool>? OnLocalCameraStatusChanged;
    public event Action<bool>? OnRemoteCameraStatusChanged;
    public event Action<bool>? OnRemoteMicrophoneStatusChanged;

    /// <summary>
    /// Set from outside this class. HangUpAndAnswer ends this call when no un-held call exists.
    /// </summary>
    public string? CurrentActiveCallId { get; set; }

    /// <summary>
    /// This is the shared guard for Call, Answer, HoldAndAnswer and HangUpAndAnswer. Calling and
    /// Answering tell which kind of action is running.
    /// </summary>
    public bool ActivatingCall { get; private set; }
    public bool Calling { get; private set; }
    public bool Answering { get; private set; }

    public SipSettingsModel? SipSettings { get; set; }
    public bool SipIsRegistered { get; set; }

    /// <summary>
    /// Holds the hold or unhold request that is waiting for its confirmation signal. Each Hold or
    /// UnHold replaces it, a failure clears it, and a Bye for the same call cancels it.
    /// </summary>
    private HoldTaskAction? _holdTaskAction;
    /// <summary>
    /// Not null only while HangUpAndAnswer waits for a Bye. The Bye handlers compare its Id so that
    /// this hang-up does not raise OnActiveCallEnd.
    /// </summary>
    private HangUpTaskAction? _hangUpAction;

    public bool HaveActiveCall => ActiveCalls.Any(a => a.OnHold == false);

    /// <summary>
    /// Fetches the SIP settings and registers the line with ISipSharp. A failed settings response
    /// only clears SipIsRegistered and does not throw. SipIsRegistered is set true once the line
    /// has been registered.
    /// </summary>
    public async Task Register()
    {
        ApiResponseBase<SipSettingsModel> sipSettings = await userInformationService.GetUserSipSettingsAsync();

        if (sipSettings.Success == false)
        {
            SipIsRegistered = false;
            return;
        }

        SipSettings = sipSettings.Data;

        // These callbacks are the only way later call state reaches this service; the handlers in
        // the Handlers region consume them.
        await sipSharp.Register(sipSettings.Data!.Username, sipSettings.Data.Password,
            sipSettings.Data.Realm, sipSettings.Data.WebSocketUrl,
            IncomingCallHandler, ActiveCallHandler, OutgoingCallHandler,
            LocalCameraStatusHandler, RemoteCameraStatusHandler, RemoteMuteStatusHandler);
        SipIsRegistered = true;
        // The hub URL is stored only after registration succeeds, so a failed Register leaves any
        // earlier value in place.
        await localStorageService.SetItemAsync("CallbackHubUrl", sipSettings.Data.CallbackHubUrl);
    }

    public async Task Call(string to, bool? isVideoCall)
    {
        // Spaces are stripped so that, for example, "10 1" parses as extension 101 below.
        to = to.Replace(" ", string.Empty);

        string? host = null;
        // A purely numeric target is routed to the business subdomain only when the user owns a
        // business whose extensions include that number. For example, "101" with 101 included uses
        // Subdomain as host; any other target leaves host null.
        if (uint.TryParse(to, out uint number) &&
            tokenInfoState.Value.IsBusinessOwner &&
            profileState.Value.HasBusiness &&
            profileState.Value.BusinessInfo.IsExtensionIncluded(number))
        {
            host = profileState.Value.BusinessInfo.Subdomain;
        }

        // Registration happens lazily on the first call. A thrown exception marks the line
        // unregistered before it propagates.
        if (SipIsRegistered == false)
        {
            try
            {
                // Register does not throw on a failed settings response, so the flag it leaves
                // decides whether the call goes ahead.
                await Register();
                if (SipIsRegistered == false)
                    return;
            }
            catch
            {
                SipIsRegistered = false;
                throw;
            }
        }

        // Refuses silently, with no error, while another call is live or a call or answer is
        // starting.
        if (HaveActiveCall || ActivatingCall)
            return;

        Calling = true;
        ActivatingCall = true;

        try
        {
            // The call is listed with Calling status before any signal arrives.
            // OutgoingCallHandler updates it from then on, and any signal for an unlisted id is
            // ignored.
            OutgoingCall outgoingCall = await sipSharp.Call(to, isVideoCall, host);

            ActiveCall activeCall = new()
            {
                Id = outgoingCall.Id,
                User = outgoingCall.User,
                Status = CallStatus.Calling,
                StatusText = "Calling",
            };

            ActiveCalls.Add(activeCall);
            OnActiveCallsChange!();
            NavigateToCallPage(outgoingCall.Id);

            Calling = false;
            ActivatingCall = false;
        }
        catch
        {
            Calling = false;
            ActivatingCall = false;
            throw;
        }
    }

    public async Task Answer(string id)
    {
        // A live call blocks this method; HoldAndAnswer or HangUpAndAnswer must hold or end it
        // first.
        if (HaveActiveCall || ActivatingCall)
            return;

        Answering = true;
        ActivatingCall = true;

        try
        {
            await OnlyAnswer(id);

            Answering = false;
            ActivatingCall = false;
        }
        catch
        {
            Answering = false;
            ActivatingCall = false;
            throw;
        }
    }

    public async Task Reject(string id)
    {
        try
        {
            await sipSharp.Reject(id);
            // The call is removed only after the library rejects it, so on failure it stays
            // listed.
            RemoveIncomingCall(id);
        }
        catch
        {
            Console.WriteLine("Rejecting the call is failed!");
            throw;
        }
    }

    public async Task HangUp(string id)
    {
        try
        {
            // This does not remove the call. It leaves ActiveCalls when the Bye signal reaches a
            // handler.
            await sipSharp.HangUp(id);
        }
        catch
        {
            Console.WriteLine("Hang up the call is failed!");
            throw;
        }
    }

    public async Task Hold(ActiveCall activeCall)
    {
        // Holding marks a request that is still in flight, so a second click during it does
        // nothing.
        if (activeCall.Holding || activeCall.OnHold == true)
            return;

        // The wait is created before the library call, so an OnHold signal that arrives during
        // that await still completes it and the later await returns at once.
        _holdTaskAction = new HoldTaskAction(activeCall.Id, true);
        activeCall.Holding = true;
        OnActiveCallsChange!();

        try
        {
            await sipSharp.Hold(activeCall.Id);

            activeCall.OnHold = true;
            activeCall.Holding = false;
            OnActiveCallsChange!();
            // Waits for the OnHold signal. If a Bye for this call cancels the wait, the await
            // throws and the catch clears Holding, but OnHold stays true.
            await _holdTaskAction.Task;
        }
        catch
        {
            _holdTaskAction = null;

            activeCall.Holding = false;
            OnActiveCallsChange!();
            throw;
        }
    }

    public async Task UnHold(ActiveCall activeCall)
    {
        // Resuming is refused while another call is live, so an unhold never makes two live calls.
        if (HaveActiveCall || activeCall.Holding || activeCall.OnHold == false)
            return;

        _holdTaskAction = new HoldTaskAction(activeCall.Id, false);
        activeCall.Holding = true;
        OnActiveCallsChange!();

        try
        {
            await sipSharp.UnHold(activeCall.Id);

            activeCall.OnHold = false;
            activeCall.Holding = false;
            OnActiveCallsChange!();
            await _holdTaskAction.Task;
        }
        catch
        {
            _holdTaskAction = null;

            activeCall.Holding = false;
            OnActiveCallsChange!();
            throw;
        }
    }

    public async Task Mute(ActiveCall activeCall)
    {
        // Muting is refused while a mute change is in flight or the call is held or being held;
        // UnMute uses the same rule.
        if (activeCall.Muting ||
            activeCall.Mute ||
            activeCall.Holding ||
            activeCall.OnHold == true)
            return;

        activeCall.Muting = true;
        OnActiveCallsChange!();

        try
        {
            await sipSharp.Mute(activeCall.Id);

            activeCall.Mute = true;
            activeCall.Muting = false;
        }
        catch
        {
            activeCall.Muting = false;
            OnActiveCallsChange!();
            throw;
        }
    }

    public async Task UnMute(ActiveCall activeCall)
    {
        if (activeCall.Muting ||
            activeCall.Mute == false ||
            activeCall.Holding ||
            activeCall.OnHold == true)
            return;

        activeCall.Muting = true;
        OnActiveCallsChange!();

        try
        {
            await sipSharp.UnMute(activeCall.Id);

            activeCall.Mute = false;
            activeCall.Muting = false;
        }
        catch
        {
            activeCall.Muting = false;
            OnActiveCallsChange!();
            throw;
        }
    }

    public async Task CameraOn(ActiveCall activeCall)
    {
        // No flag guards the camera. The list event is raised only after the library call returns.
        await sipSharp.CameraOn(activeCall.Id);
        OnActiveCallsChange!();
    }

    public async Task CameraOff(ActiveCall activeCall)
    {
        await sipSharp.CameraOff(activeCall.Id);
        OnActiveCallsChange!();
    }

    public async Task HoldAndAnswer(string id)
    {
        // Picks the first un-held call. When none exists there is nothing to hold, and the method
        // returns without answering.
        ActiveCall? activeCall = ActiveCalls.Find(x => x.OnHold == false);
        if (activeCall == null)
            return;

        if (ActivatingCall)
            return;

        Answering = true;
        ActivatingCall = true;

        try
        {
            // Hold returns only after the OnHold confirmation. OnlyAnswer is called directly
            // because Answer's guard would stop on the ActivatingCall flag set above.
            await Hold(activeCall);
            await OnlyAnswer(id);

            Answering = false;
            ActivatingCall = false;
        }
        catch
        {
            Answering = false;
            ActivatingCall = false;
            throw;
        }
    }

    /// <summary>
    /// Ends the live un-held call (with none live, the held call on screen) and waits for its Bye
    /// before answering. This keeps two live calls from overlapping.
    /// </summary>
    public async Task HangUpAndAnswer(string id)
    {
        string? endId = ActiveCalls.Find(x => x.OnHold == false)?.Id ?? CurrentActiveCallId;
        if (endId == null)
            return;

        if (ActivatingCall || _hangUpAction != null)
            return;

        Answering = true;
        ActivatingCall = true;

        try
        {
            // The wait is created before HangUp, so a Bye that arrives during the await is matched
            // and does not raise OnActiveCallEnd.
            _hangUpAction = new HangUpTaskAction(endId);

            await HangUp(endId);
            // Only a Bye whose id equals endId completes this wait, and the answer starts only
            // after the old call has left ActiveCalls.
            await _hangUpAction.Task;

            await OnlyAnswer(id);

            Answering = false;
            ActivatingCall = false;
            _hangUpAction = null;
        }
        catch
        {
            Answering = false;
            ActivatingCall = false;
            _hangUpAction = null;
            throw;
        }
    }

    public async Task SetOutputDevice(string deviceId)
    {
        await sipSharp.SetOutputDevice(deviceId);
    }

    public async Task Disconnect()
    {
        try
        {
            await sipSharp.Disconnect();
        }
        catch
        {
            Console.WriteLine("Disconnecting the SIP service is failed!");
            throw;
        }
    }

    public ActiveCall? GetActiveCall(string id)
    {
        // Returns null when no call has that id.
        return ActiveCalls.Find(a => a.Id == id);
    }

    public async Task SendDtmf(string id, string dtmf)
    {
        int index = ActiveCalls.FindIndex(a => a.Id == id);
        // An unknown id is ignored silently.
        if (index == -1)
            return;

        ActiveCall activeCall = ActiveCalls[index];

        try
        {
            await sipSharp.SendDtmf(activeCall.Id, dtmf);
        }
        catch
        {
            Console.WriteLine("Rejecting the call is failed!");
            throw;
        }
    }

    #region Handlers

    /// <summary>
    /// The id must be in IncomingCalls. Otherwise FindIndex returns -1 and the indexer below throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private async Task OnlyAnswer(string id)
    {
        int index = IncomingCalls.FindIndex(i => i.Id == id);

        ActiveCall activeCall = IncomingCalls[index];
        activeCall.Status = CallStatus.Connecting;
        activeCall.StatusText = "Connecting";

        // The call moves to ActiveCalls with Connecting status, and the page opens, before Accept
        // is awaited.
        ActiveCalls.Add(activeCall);
        OnActiveCallsChange!();

        NavigateToCallPage(activeCall.Id);

        IncomingCalls.RemoveAt(index);
        OnIncomingCallsChange!();

        try
        {
            await sipSharp.Accept(id);
        }
        catch
        {
            // On failure the call is removed from ActiveCalls but is not put back in
            // IncomingCalls.
            ActiveCalls.Remove(activeCall);
            OnActiveCallsChange!();
            throw;
        }
    }

    private Task IncomingCallHandler(Call call, SipSignal sipSignal)
    {
        // InviteReceived lists a ringing call and Failed removes it. Other signals change nothing.
        // A blank display name is stored as null.
        switch (sipSignal)
        {
            case SipSignal.InviteReceived:
                ActiveCall activeCall = new()
                {
                    Id = call.Id,
                    DisplayName = string.IsNullOrWhiteSpace(call.DisplayName) ? null : call.DisplayName,
                    User = call.User,
                    Status = CallStatus.Incoming,
                    StatusText = "Incoming",
                };
                AddIncomingCall(activeCall);
                break;

            case SipSignal.Failed:
                RemoveIncomingCall(call.Id);
                break;
        }

        return Task.CompletedTask;
    }

    private Task ActiveCallHandler(string id, SipSignal sipSignal)
    {
        // Signals for ids not in ActiveCalls, such as a call already removed by Bye, are ignored.
        int index = ActiveCalls.FindIndex(a => a.Id == id);

        if (index == -1)
            return Task.CompletedTask;

        ActiveCall activeCall = ActiveCalls[index];

        switch (sipSignal)
        {
            case SipSignal.Answered:
                activeCall.Status = CallStatus.InProgress;
                activeCall.StartDate = DateTime.Now;
                break;

            case SipSignal.Bye:
                {
                    activeCall.Status = CallStatus.Terminated;
                    activeCall.StatusText = "Hanged Up";

                    // The hang-up that HangUpAndAnswer waits for completes silently; any other Bye
                    // notifies listeners.
                    if (_hangUpAction is not null && _hangUpAction.Id == id)
                        _hangUpAction.SetDone();
                    else
                        OnActiveCallEnd!(activeCall);

                    ActiveCalls.RemoveAt(index);

                    // A hold wait pending for the ended call is cancelled, which makes the await
                    // in Hold or UnHold throw.
                    if (_holdTaskAction is not null && _holdTaskAction.Id == id)
                        _holdTaskAction.Cancel();
                }
                break;

            // Hold confirmations only complete a matching wait and return early; Hold and UnHold
            // refresh the UI once the call's state is set.
            case SipSignal.OnHold:
                if (_holdTaskAction is not null &&
                    _holdTaskAction.Hold &&
                    _holdTaskAction.Id == id)
                {
                    _holdTaskAction.SetDone();
                }

                return Task.CompletedTask;

            case SipSignal.UnHold:
                if (_holdTaskAction is not null &&
                    _holdTaskAction.Hold == false &&
                    _holdTaskAction.Id == id)
                {
                    _holdTaskAction.SetDone();
                }

                return Task.CompletedTask;
        }

        // Answered, Bye and any signal not listed above fall through to one UI refresh.
        OnActiveCallsChange!();

        return Task.CompletedTask;
    }

    private Task OutgoingCallHandler(string id, SipSignal sipSignal, string reason)
    {
        int index = ActiveCalls.FindIndex(a => a.Id == id);

        if (index == -1)
            return Task.CompletedTask;

        ActiveCall activeCall = ActiveCalls[index];
        // The reason text overwrites StatusText for every signal, including InviteSent and signals
        // the switch does not list.
        activeCall.StatusText = reason;

        switch (sipSignal)
        {
            // For both Bye and rejection, OnActiveCallEnd is raised before the call is removed, so
            // handlers still see it in ActiveCalls. A Bye caused by HangUpAndAnswer only completes
            // its wait.
            case SipSignal.Bye:
                activeCall.Status = CallStatus.Terminated;
                if (_hangUpAction is not null && _hangUpAction.Id == id)
                    _hangUpAction.SetDone();
                else
                    OnActiveCallEnd!(activeCall);
                ActiveCalls.RemoveAt(index);
                break;

            case SipSignal.InviteRejected:
                activeCall.Status = CallStatus.Rejected;
                OnActiveCallEnd!(activeCall);
                ActiveCalls.RemoveAt(index);
                break;

            case SipSignal.Answered:
                activeCall.Status = CallStatus.InProgress;
                activeCall.StartDate = DateTime.Now;
                break;

            case SipSignal.EarlyMedia:
                activeCall.Status = CallStatus.Ringing;
                break;

            case SipSignal.Trying:
                activeCall.Status = CallStatus.Calling;
                break;

            case SipSignal.InviteSent:
                break;
        }

        OnActiveCallsChange!();

        return Task.CompletedTask;
    }

    private Task LocalCameraStatusHandler(string sessionId, bool cameraIsOn)
    {
        // The camera state is forwarded only for a session in ActiveCalls. The event carries only
        // the flag, not the call.
        int activeCallIndex = ActiveCalls.FindIndex(a => a.Id == sessionId);
        if (activeCallIndex == -1)
            return Task.CompletedTask;

        OnLocalCameraStatusChanged!(cameraIsOn);

        return Task.CompletedTask;
    }

    private Task RemoteMuteStatusHandler(bool isMute)
    {
        // Unlike the camera handlers, this handler does not check the session.
        OnRemoteMicrophoneStatusChanged!(isMute);

        return Task.CompletedTask;
    }

    private Task RemoteCameraStatusHandler(string sessionId, bool cameraIsOn)
    {
        int activeCallIndex = ActiveCalls.FindIndex(a => a.Id == sessionId);
        if (activeCallIndex == -1)
            return Task.CompletedTask;

        OnRemoteCameraStatusChanged!(cameraIsOn);

        return Task.CompletedTask;
    }

    #endregion

    #region Private Methods

    private void NavigateToCallPage(string id)
    {
        // For example, id "abc" gives the relative URI "calls/active-call/abc". NavigateTo with
        // forceLoad false and replace false navigates client-side and adds a history entry.
        string uri = "calls/active-call/{CallId}".Replace("{CallId}", id);
        navigationManager.NavigateTo(uri, false, false);
    }

    private void AddIncomingCall(ActiveCall activeCall)
    {
        IncomingCalls.Add(activeCall);
        OnIncomingCallsChange!();
    }

    private void RemoveIncomingCall(string id)
    {
        int index = IncomingCalls.FindIndex(c => c.Id == id);
        // An unknown id does nothing and raises no event.
        if (index == -1)
            return;

        IncomingCalls.RemoveAt(index);
        OnIncomingCallsChange!();
    }

    #endregion
}

/// <summary>
/// A one-shot completion signal keyed by a call id. SetDone and Cancel share one lock and flag, so
/// only the first of them takes effect and later calls are no-ops. A second TaskCompletionSource
/// completion would otherwise throw.
/// </summary>
internal class TaskAction
{
    public string Id { get; private set; }
    public Task Task { get { return TaskCompletion.Task; } }

    private TaskCompletionSource TaskCompletion { get; set; }
    private readonly object _lock = new();
    private bool _isCompleted = false;

    public TaskAction(string id)
    {
        Id = id;
        TaskCompletion = new TaskCompletionSource();
    }

    public void SetDone()
    {
        lock (_lock)
        {
            if (_isCompleted == false)
            {
                _isCompleted = true;
                TaskCompletion.SetResult();
            }
        }
    }

    public void Cancel()
    {
        lock (_lock)
        {
            if (_isCompleted == false)
            {
                _isCompleted = true;
                TaskCompletion.SetCanceled();
            }
        }
    }
}

internal class HoldTaskAction : TaskAction
{
    /// <summary>
    /// True for a hold request and false for an unhold. ActiveCallHandler completes the wait only
    /// on the matching OnHold or UnHold signal.
    /// </summary>
    public bool Hold { get; private set; }

    public HoldTaskAction(string id, bool hold) : base(id)
    {
        Hold = hold;
    }
}

internal class HangUpTaskAction : TaskAction
{
    public HangUpTaskAction(string id) : base(id)
    {
    }
}
