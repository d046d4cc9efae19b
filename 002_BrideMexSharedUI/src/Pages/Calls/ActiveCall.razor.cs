/*
 * Backs the page for one ongoing SIP call, found through IWebSipService by the CallId route value.
 * On each parameter set it looks up the call and marks it as the service's current call; if the id
 * is unknown, it navigates back to the calls page. Service events drive the view: call-list
 * changes cause a re-render, and camera and microphone events update flags before re-rendering.
 * User actions such as hang up, hold, mute, camera, dial pad and settings go to the service, and
 * each failure shows a generic toast and is logged.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using MudBlazor;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.Calls;
using BrideMex.SharedUI.Components;
using BrideMex.SharedUI.Components.ActiveCall;
using BrideMex.SharedUI.Components.Dialpad;
using BrideMex.SharedUI.Enums;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Pages.Calls;

[Route(ROUTE)]
[Authorize(Policy = "ALL")]
public partial class ActiveCall
{
    /// <summary>
    /// The CallId segment binds to the CallId parameter, so calls/active-call/abc sets CallId to
    /// "abc".
    /// </summary>
    private const string ROUTE = "calls/active-call/{CallId}";

    [Parameter]
    public string CallId { get; set; } = string.Empty;
    [Inject]
    private IWebSipService WebSipService { get; set; } = null!;
    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;
    [Inject]
    private ToastUtil Toast { get; set; } = null!;
    [Inject]
    private ILogger<ActiveCall> Logger { get; set; } = null!;

    /// <summary>
    /// Fully qualified because this page class is also named ActiveCall and would otherwise hide
    /// the domain model type.
    /// </summary>
    private global::BrideMex.Account.Domain.Models.Calls.ActiveCall? Call { get; set; }

    private bool DtmfDialPadIsOpen { get; set; }

    /// <summary>
    /// Set only by remote microphone events; true means the other party is muted.
    /// </summary>
    private bool RemoteIsMute { get; set; }

    private bool LocalCameraIsOn { get; set; }

    private bool RemoteCameraIsOn { get; set; }

    [Inject]
    private IJSRuntime JsRuntime { get; set; } = null!;

    private bool SettingIsOpen { get; set; }


    public void Dispose()
    {
        // Clears the current call id and detaches every handler this page attached in
        // OnInitialized and OnParametersSet.
        WebSipService.CurrentActiveCallId = null;
        WebSipService.OnActiveCallsChange -= UpdateActiveCall;
        WebSipService.OnLocalCameraStatusChanged -= SetLocalCameraStatus;
        WebSipService.OnRemoteCameraStatusChanged -= SetRemoteCameraStatus;
        WebSipService.OnRemoteMicrophoneStatusChanged -= SetRemoteMicrophoneStatus;
    }

    protected override void OnParametersSet()
    {
        var activeCall = WebSipService.GetActiveCall(CallId);

        // When the id is not found, Call keeps its previous value, and the handler below is still
        // attached.
        if (activeCall is null)
        {
            NavigationManager.NavigateTo("calls/call");
        }
        else
        {
            Call = activeCall;
            WebSipService.CurrentActiveCallId = CallId;
        }

        // Runs on every parameter change, so the handler is removed first to keep a single
        // subscription when navigating between call ids on the same page instance.
        WebSipService.OnActiveCallsChange -= UpdateActiveCall;
        WebSipService.OnActiveCallsChange += UpdateActiveCall;
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // These handlers are attached once per component instance, unlike the call-list handler,
        // which is re-attached on each parameter change.
        WebSipService.OnLocalCameraStatusChanged += SetLocalCameraStatus;
        WebSipService.OnRemoteCameraStatusChanged += SetRemoteCameraStatus;
        WebSipService.OnRemoteMicrophoneStatusChanged += SetRemoteMicrophoneStatus;
    }

    private void UpdateActiveCall()
    {
        StateHasChanged();
    }

    private async Task HangUp()
    {
        try
        {
            // Identifies the call by the route id, while the other actions pass the resolved Call
            // object.
            await WebSipService.HangUp(CallId);
        }
        catch (Exception e)
        {
            DisplayErrorMessage(e, "Error in hang up the SIP call");
        }
    }

    private async Task Hold()
    {
        try
        {
            await WebSipService.Hold(Call);
        }
        catch (Exception e)
        {
            DisplayErrorMessage(e, "Error in Hold the SIP call");
        }

        // Runs after both success and failure, so the view is refreshed either way.
        StateHasChanged();
    }

    private async Task UnHold()
    {
        try
        {
            await WebSipService.UnHold(Call);
        }
        catch (Exception e)
        {
            DisplayErrorMessage(e, "Error in UnHold the SIP call");
        }

        StateHasChanged();
    }

    private async Task Mute()
    {
        try
        {
            await WebSipService.Mute(Call);
        }
        catch (Exception e)
        {
            DisplayErrorMessage(e, "Error in Mute the SIP call");
        }

        StateHasChanged();
    }

    private async Task UnMute()
    {
        try
        {
            await WebSipService.UnMute(Call);
        }
        catch (Exception e)
        {
            DisplayErrorMessage(e, "Error in UnMute the SIP call");
        }

        StateHasChanged();
    }

    private async Task ToggleCamera()
    {
        // The flag is flipped and rendered before the service call, so the button changes at once.
        // SetLocalCameraStatus can overwrite it later when the service reports the camera state.
        LocalCameraIsOn = !LocalCameraIsOn;
        StateHasChanged();

        try
        {
            if (LocalCameraIsOn)
                await WebSipService.CameraOn(Call);
            else
                await WebSipService.CameraOff(Call);
        }
        catch (Exception e)
        {
            DisplayErrorMessage(e, "Error in Change Camera Status the SIP call");
        }
    }

    private void SetLocalCameraStatus(bool cameraIsOn)
    {
        LocalCameraIsOn = cameraIsOn;
        StateHasChanged();
    }

    private void SetRemoteCameraStatus(bool cameraIsOn)
    {
        RemoteCameraIsOn = cameraIsOn;
        StateHasChanged();
    }

    private void SetRemoteMicrophoneStatus(bool isMute)
    {
        RemoteIsMute = isMute;
        StateHasChanged();
    }

    private async Task ToggleDialPad()
    {
        // The dial pad and the settings panel exclude each other: opening one closes the other.
        DtmfDialPadIsOpen = !DtmfDialPadIsOpen;
        SettingIsOpen = false;
        StateHasChanged();
        // Only completes the async signature; no real work is awaited.
        await Task.CompletedTask;
    }

    private async Task ToggleSettings()
    {
        SettingIsOpen = !SettingIsOpen;
        DtmfDialPadIsOpen = false;
        StateHasChanged();
        await Task.CompletedTask;
    }

    private void DisplayErrorMessage(Exception e, string errorMessage)
    {
        // The user always sees the same generic localized message, and the specific text and
        // exception go only to the log.
        Toast.ShowError(
                    title: UnknownErrorResource.SomethingIsWrong,
                    description: UnknownErrorResource.WeWereUnableToConnect,
                    closeLabel: UnknownErrorResource.Close
                );
        Logger.LogError(e, errorMessage);
    }
}
