using Microsoft.AspNetCore.Components;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.CallSettings;

public partial class CallSettings : ComponentBase
{
    [Parameter]
    public EventCallback OnCloseClicked { get; set; }
    
    [Inject]
    private IWebSipService WebSipService { get; set; } = default!;

    /// <summary>
    /// Forwards the speaker picked in the panel so the call audio follows it; persisting the choice
    /// is done by SpeakerSettings.
    /// </summary>
    private void OnSpeakerSelected(MediaDevice mediaDevice)
    {
        WebSipService.SetOutputDevice(mediaDevice.DeviceId);
    }
}
