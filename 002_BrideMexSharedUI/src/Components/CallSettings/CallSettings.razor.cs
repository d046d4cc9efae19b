/*
 * Code-behind for a call settings panel: it takes a close callback from its parent, holds the
 * close icon as inline SVG markup, and passes a chosen speaker's device id to the injected SIP
 * service.
 */
using Microsoft.AspNetCore.Components;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.CallSettings;

public partial class CallSettings : ComponentBase
{
    /// <summary>
    /// Raw string literal, so the SVG's quotes and line breaks need no escaping.
    /// </summary>
    private const string CloseIcon = """
        <svg style="width:24px;height:24px" viewBox="0 0 24 24">
            <path fill="currentColor" d="M12 13.0538L6.9269 18.1269C6.78845 18.2654 6.61442 18.3362 6.4048 18.3394C6.1952 18.3426 6.01797 18.2718 5.8731 18.1269C5.72822 17.982 5.65578 17.8064 5.65578 17.6C5.65578 17.3936 5.72822 17.218 5.8731 17.0731L10.9462 12L5.8731 6.92689C5.73464 6.78844 5.6638 6.6144 5.6606 6.40479C5.65739 6.19519 5.72822 6.01795 5.8731 5.87309C6.01797 5.7282 6.1936 5.65576 6.4 5.65576C6.6064 5.65576 6.78203 5.7282 6.9269 5.87309L12 10.9462L17.0731 5.87309C17.2116 5.73462 17.3856 5.66379 17.5952 5.66059C17.8048 5.65737 17.982 5.7282 18.1269 5.87309C18.2718 6.01795 18.3442 6.19359 18.3442 6.39999C18.3442 6.60639 18.2718 6.78202 18.1269 6.92689L13.0538 12L18.1269 17.0731C18.2654 17.2115 18.3362 17.3856 18.3394 17.5952C18.3426 17.8048 18.2718 17.982 18.1269 18.1269C17.982 18.2718 17.8064 18.3442 17.6 18.3442C17.3936 18.3442 17.218 18.2718 17.0731 18.1269L12 13.0538Z" />
            </svg>
        """;

    [Parameter]
    public EventCallback OnCloseClicked { get; set; }
    
    [Inject]
    private IWebSipService WebSipService { get; set; } = default!;

    private void OnSpeakerSelected(MediaDevice mediaDevice)
    {
        // Only the DeviceId reaches the SIP service; the rest of the MediaDevice is ignored here.
        WebSipService.SetOutputDevice(mediaDevice.DeviceId);
    }
}
