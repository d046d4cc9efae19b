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
    private int MaxSoundWave { get; } = 35;
    private List<MediaDevice> SpeakerDeviceList { get; set; } = new();
    private MediaDevice? _selectedSpeaker;
    private double CurrentSoundWave { get; set; }
    private bool _audioIsStopped;
        
    [Parameter]
    public EventCallback<MediaDevice> OnSpeakerSelected { get; set; }
    [Inject]
    private DeviceUtil DeviceUtil { get; set; } = default!;
    [Inject]
    private IJSRuntime JsRuntime { get; set; } = default!;
    [Inject]
    private ICallSettingsService CallSettingsService { get; set; } = default!;

    /// <summary>
    /// Bound to the dropdown, so the setter runs on every user pick and also on the initial pick in
    /// OnInitializedAsync.
    /// </summary>
    private MediaDevice SelectedSpeaker
    {
        get => _selectedSpeaker!;
        set
        {
            if(Equals(_selectedSpeaker, value))
                return;
                
            _selectedSpeaker = value;
            // The save is not awaited; the selection takes effect even if storing it fails.
            _ = CallSettingsService.SetSpeakerDeviceAsync(_selectedSpeaker.DeviceId);
            OnSpeakerSelected.InvokeAsync(value);
            // Any test sound still playing on the previous speaker is stopped when the speaker
            // changes.
            SetAudioPlaying(false);
        }
    }
        
    private bool TestSoundIsPlaying { get; set; }

    [JSInvokable]
    public async Task UpdateSoundWaveData(double averageVolume)
    {
        // Volume updates from script can still arrive after stopping; this keeps them from
        // relighting the bar.
        if(_audioIsStopped)
            return;
            
        CurrentSoundWave = averageVolume;
        await InvokeAsync(StateHasChanged);
    }

    [JSInvokable]
    public async Task AudioEnded()
    {
        TestSoundIsPlaying = false;
        CurrentSoundWave = 0;
        await InvokeAsync(StateHasChanged);
    }

    protected override async Task OnInitializedAsync()
    {
        SpeakerDeviceList = await DeviceUtil.GetAudioOutputDevicesAsync();
            
        if(SpeakerDeviceList.Count > 0)
        {
            // The stored device is used only if it is still present; otherwise the first listed
            // speaker is used.
            var storedDeviceId = await CallSettingsService.GetSpeakerDeviceAsync();

            if(string.IsNullOrEmpty(storedDeviceId))
            {
                SelectedSpeaker = SpeakerDeviceList[0];
            }
            else
            {
                var matchingDevice = SpeakerDeviceList.Find(device => device.DeviceId == storedDeviceId);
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
            // Script calls UpdateSoundWaveData and AudioEnded back on this component through the
            // passed reference.
            await JsRuntime.InvokeVoidAsync("setupAudioPlayer", "/ringing.wav", SelectedSpeaker.DeviceId, DotNetObjectReference.Create(this));
        }
        else
        {
            _audioIsStopped = true;
            await JsRuntime.InvokeVoidAsync("stopAudioPlayer");
            CurrentSoundWave = 0;
        }

        StateHasChanged();
    }
}
