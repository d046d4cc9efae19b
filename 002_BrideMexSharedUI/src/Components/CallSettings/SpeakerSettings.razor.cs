/*
 * Lists the audio output devices and keeps the chosen one in sync with stored settings and the
 * parent component. It also drives a JavaScript test sound that reports volume levels back. On
 * start it loads the devices and restores the stored choice, or else the first device. Each new
 * selection is saved, passed to the parent and stops any test sound. JavaScript calls back into
 * this instance to update the wave level and to report that playback ended.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using MudBlazor;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.CallSettings;

public partial class SpeakerSettings : ComponentBase
{
    private const string SpeakerIcon = """
        <svg width="20" height="20" viewBox="0 0 20 20" fill="none" xmlns="http://www.w3.org/2000/svg">
        <mask id="mask0_12136_64550" style="mask-type:alpha" maskUnits="userSpaceOnUse" x="0" y="0" width="20" height="20">
        <rect width="20" height="20" fill="#D9D9D9"/>
        </mask>
        <g mask="url(#mask0_12136_64550)">
        <path d="M12.5415 16.4791C12.3332 16.5624 12.1423 16.5347 11.969 16.3958C11.7951 16.2569 11.7082 16.0694 11.7082 15.8333C11.7082 15.7222 11.7396 15.6249 11.8023 15.5416C11.8646 15.4583 11.9512 15.3888 12.0623 15.3333C13.1596 14.8888 14.0415 14.1841 14.7082 13.2191C15.3748 12.2536 15.7082 11.1736 15.7082 9.97911C15.7082 8.78467 15.3748 7.70467 14.7082 6.73911C14.0415 5.77411 13.1596 5.06939 12.0623 4.62495C11.9373 4.56939 11.8471 4.49634 11.7915 4.40578C11.7359 4.31578 11.7082 4.21522 11.7082 4.10411C11.7082 3.868 11.7951 3.68384 11.969 3.55161C12.1423 3.41995 12.3332 3.39578 12.5415 3.47911C13.8748 4.03467 14.9443 4.89578 15.7498 6.06245C16.5554 7.22911 16.9582 8.53467 16.9582 9.97911C16.9582 11.4236 16.5554 12.7291 15.7498 13.8958C14.9443 15.0624 13.8748 15.9236 12.5415 16.4791ZM3.7915 12.0833C3.58317 12.0833 3.40623 12.0105 3.26067 11.8649C3.11456 11.7188 3.0415 11.5416 3.0415 11.3333V8.66661C3.0415 8.45828 3.11456 8.28106 3.26067 8.13495C3.40623 7.98939 3.58317 7.91661 3.7915 7.91661H6.14567L8.43734 5.62495C8.67345 5.38884 8.94428 5.33661 9.24984 5.46828C9.55539 5.6005 9.70817 5.83328 9.70817 6.16661V13.8333C9.70817 14.1666 9.55539 14.3994 9.24984 14.5316C8.94428 14.6633 8.67345 14.6111 8.43734 14.3749L6.14567 12.0833H3.7915ZM11.7082 13.0416V6.91661C12.2359 7.20828 12.6596 7.63189 12.979 8.18745C13.2984 8.743 13.4582 9.34717 13.4582 9.99995C13.4582 10.6527 13.2984 11.2499 12.979 11.7916C12.6596 12.3333 12.2359 12.7499 11.7082 13.0416ZM8.45817 7.37495L6.6665 9.16661H4.2915V10.8333H6.6665L8.45817 12.6249V7.37495Z" fill="#667085"/>
        </g>
        </svg>
        """;

    private int MaxSoundWave { get; } = 35;
    private List<MediaDevice> SpeakerDeviceList { get; set; } = new();
    private MediaDevice? _selectedSpeaker;
    private double CurrentSoundWave { get; set; }
    /// <summary>
    /// Set when playback is stopped, so volume callbacks that arrive late are ignored instead of
    /// showing a wave again.
    /// </summary>
    private bool _audioIsStopped;
        
    [Parameter]
    public EventCallback<MediaDevice> OnSpeakerSelected { get; set; }
    [Inject]
    private DeviceUtil DeviceUtil { get; set; } = default!;
    [Inject]
    private IJSRuntime JsRuntime { get; set; } = default!;
    [Inject]
    private ICallSettingsService CallSettingsService { get; set; } = default!;

    private MediaDevice SelectedSpeaker
    {
        // Stays null until OnInitializedAsync picks a device, and stays null if no output devices
        // exist.
        get => _selectedSpeaker!;
        set
        {
            // Choosing the same device again (by Equals) skips saving, notifying and stopping the
            // sound.
            if(Equals(_selectedSpeaker, value))
                return;
                
            _selectedSpeaker = value;
            // The save is fire-and-forget, so the parent is notified without waiting for storage
            // to finish.
            _ = CallSettingsService.SetSpeakerDeviceAsync(_selectedSpeaker.DeviceId);
            OnSpeakerSelected.InvokeAsync(value);
            // Switching device stops any running test sound, because that sound was set up for the
            // old device id. This call is not awaited.
            SetAudioPlaying(false);
        }
    }
        
    private bool TestSoundIsPlaying { get; set; }

    /// <summary>
    /// Called from JavaScript with the current volume. InvokeAsync moves the re-render onto the
    /// renderer's context, since the call may arrive outside it.
    /// </summary>
    [JSInvokable]
    public async Task UpdateSoundWaveData(double averageVolume)
    {
        if(_audioIsStopped)
            return;
            
        CurrentSoundWave = averageVolume;
        await InvokeAsync(StateHasChanged);
    }

    [JSInvokable]
    public async Task AudioEnded()
    {
        // Resets the playing flag and the wave when JavaScript reports the sound has ended.
        TestSoundIsPlaying = false;
        CurrentSoundWave = 0;
        await InvokeAsync(StateHasChanged);
    }

    protected override async Task OnInitializedAsync()
    {
        SpeakerDeviceList = await DeviceUtil.GetAudioOutputDevicesAsync();
            
        // With no devices, nothing is selected and nothing is restored from storage.
        if(SpeakerDeviceList.Count > 0)
        {
            var storedDeviceId = await CallSettingsService.GetSpeakerDeviceAsync();

            if(string.IsNullOrEmpty(storedDeviceId))
            {
                SelectedSpeaker = SpeakerDeviceList[0];
            }
            else
            {
                var matchingDevice = SpeakerDeviceList.Find(device => device.DeviceId == storedDeviceId);
                // A stored id that matches no current device, for example an unplugged one, falls
                // back to the first device.
                SelectedSpeaker = matchingDevice ?? SpeakerDeviceList[0];
            }
            StateHasChanged();
        }
    }

    [SuppressMessage("Usage", "BL0005:Component parameter should not be set outside of its component.")]
    private async Task SetAudioPlaying(bool play)
    {
        TestSoundIsPlaying = play;

        if(play)
        {
            _audioIsStopped = false;
            // Passes the selected device id and a reference to this instance, so JavaScript can
            // call the [JSInvokable] methods above.
            await JsRuntime.InvokeVoidAsync("setupAudioPlayer", "/ringing.wav", SelectedSpeaker.DeviceId, DotNetObjectReference.Create(this));
        }
        else
        {
            _audioIsStopped = true;
            await JsRuntime.InvokeVoidAsync("stopAudioPlayer");
            // Cleared after the stop call, so the wave drops to zero even if no AudioEnded
            // callback arrives.
            CurrentSoundWave = 0;
        }

        StateHasChanged();
    }
}
