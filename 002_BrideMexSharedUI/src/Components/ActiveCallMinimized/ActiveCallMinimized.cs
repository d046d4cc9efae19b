/*
 * Shows a compact, clickable call banner with the caller's avatar, name and a running duration.
 * OnParametersSet starts a one-second timer while the status is InProgress and a start time is
 * known, and tears it down for any other status. Each tick re-renders, so ElapsedString is
 * recomputed and the duration advances. Dispose releases the timer when the component is removed.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using MudBlazor;

using BrideMex.Account.Domain.Enums;
using BrideMex.SharedUI.Components.Common;
using BrideMex.SharedUI.Enums;

namespace BrideMex.SharedUI.Components.ActiveCallMinimized;
public class ActiveCallMinimized : ComponentBase, IDisposable
{
    [Parameter]
    public CallStatus CallStatus { get; set; }
    [Parameter]
    public string Name { get; set; } = string.Empty;
    [Parameter]
    public DateTime? CallStart { get; set; }
    [Parameter]
    public EventCallback OnClick { get; set; }
    [Parameter]
    public bool OnHold { get; set; }

    /// <summary>
    /// Exists only while a call is in progress with a known start; its ticks are the only thing
    /// that refreshes the duration between parameter updates.
    /// </summary>
    private Timer? _timer;
    /// <summary>
    /// Releases the timer if the component is removed while the call is still running.
    /// </summary>
    public void Dispose() => _timer?.Dispose();

    /// <summary>
    /// Computed on every read from the local clock. For example, a start of 10:00:00 read at
    /// 11:02:05 gives "01:02:05". A null CallStart gives an empty string.
    /// </summary>
    public string ElapsedString
    {
        get
        {
            if (CallStart.HasValue)
            {
                var elapsed = DateTime.Now - CallStart.Value;
                return $"{elapsed.Hours:00}:{elapsed.Minutes:00}:{elapsed.Seconds:00}";
            }
            return string.Empty;
        }
    }

    protected override void OnParametersSet()
    {
        if (CallStatus == CallStatus.InProgress)
        {
            // OnParametersSet runs on every parameter update, so the null check keeps updates from
            // stacking extra timers. If CallStart is still null on the first InProgress update, a
            // later update that supplies it starts the timer.
            if (CallStart.HasValue && _timer == null)
            {
                _timer = new Timer(1000);
                // Elapsed fires on a thread-pool thread, outside the renderer's synchronization
                // context, so the re-render goes through InvokeAsync.
                _timer.Elapsed += (_, _) => _ = InvokeAsync(StateHasChanged);
                _timer.Start();
            }
        }
        else
        {
            // The field is cleared with the timer, so a later InProgress status starts a new one.
            _timer?.Stop();
            _timer?.Dispose();
            _timer = null;
        }
    }

    protected async Task OnClickAsync() => await OnClick.InvokeAsync();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "call-minimized__container");
        // The whole container is the click target, so a click on the avatar or on the text reaches
        // OnClick.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickAsync));

        builder.OpenComponent<AvatarCoin>(3);
        builder.AddComponentParameter(4, "Size", (AvatarSize?)AvatarSize.VerySmall);
        builder.AddComponentParameter(5, "Name", Name);
        builder.AddComponentParameter(6, "DisplayHoldView", (bool?)OnHold);
        builder.CloseComponent();
        builder.AddMarkupContent(7, "\n\n    ");

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "call-minimized__text-container");
        builder.OpenComponent<MudText>(10);
        builder.AddComponentParameter(11, "Class", "call-minimized__name");
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(0, Name)));
        builder.CloseComponent();
        builder.AddMarkupContent(13, "\n        ");
        builder.OpenComponent<MudText>(14);
        builder.AddComponentParameter(15, "Class", "call-minimized__duration");
        // The duration reads ElapsedString at render time, so each timer tick that calls
        // StateHasChanged updates the shown value.
        builder.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(0, ElapsedString)));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }
}
