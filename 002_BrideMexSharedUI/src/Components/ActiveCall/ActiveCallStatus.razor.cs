/*
 * Renders a call status line inside MudText: a localized call label, a dash, then either the
 * elapsed time since CallStart (plus an on-hold marker) while the call is in progress, or
 * StatusText otherwise. OnParametersSet starts a one-second timer that re-renders the component
 * during an in-progress call that has a start time. It disposes the timer when the status changes,
 * and Dispose releases any remaining timer.
 */
using System;
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.ActiveCall;
public class ActiveCallStatus : ComponentBase, IDisposable
{
    [Parameter]
    public Account.Domain.Enums.CallStatus CallStatus { get; set; }

    [Parameter]
    public string StatusText { get; set; } = string.Empty;

    [Parameter]
    public DateTime? CallStart { get; set; }

    [Parameter]
    public bool OnHold { get; set; }

    private System.Timers.Timer _timer = null!;

    public string ElapsedString
    {
        get
        {
            // Precondition: CallStart must have a value, and BuildStatusContent reads this only
            // after checking it; the span is measured against DateTime.Now.
            var time = DateTime.Now - CallStart!.Value;
            // Each part is padded to two digits, so a start 90 seconds ago gives 00:01:30;
            // TimeSpan.Hours leaves out whole days.
            return $"{time.Hours:00}:{time.Minutes:00}:{time.Seconds:00}";
        }
    }

    public void Dispose()
    {
        // Null-conditional because a timer exists only after an in-progress call with a start time
        // has been seen.
        _timer?.Dispose();
    }

    protected override void OnParametersSet()
    {
        if (CallStatus == Account.Domain.Enums.CallStatus.InProgress)
        {
            // Without a start time there is nothing to count, so no timer starts; a later
            // parameter set that supplies CallStart creates it.
            if (!CallStart.HasValue)
            {
                return;
            }

            // Parameters are set again on every parent render, so this keeps a single timer per
            // call instead of adding a new one each time.
            if (_timer != null)
            {
                return;
            }

            _timer = new System.Timers.Timer(1000);
            // Elapsed fires on a thread-pool thread, so the re-render goes through InvokeAsync
            // onto the renderer's context; the returned task is discarded.
            _timer.Elapsed += (_, _) => _ = InvokeAsync(StateHasChanged);
            _timer.Start();
        }
        else
        {
            // The field is cleared with the timer, so an ongoing status afterwards starts a new one.
            _timer?.Stop();
            _timer?.Dispose();
            _timer = null!;
        }
    }

    /// <summary>
    /// Sequence numbers are fixed literals so the renderer can match frames between timer-driven
    /// renders and diff only the changed text.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "active-call-status");
        builder.OpenComponent<MudText>(2);
        builder.AddComponentParameter(3, "Class", "color-neutral--800 typo__400--20");
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)BuildCallContent);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void BuildCallContent(RenderTreeBuilder callBuilder)
    {
        callBuilder.AddContent(5, ActiveCallResource.Call);
        callBuilder.AddContent(6, " - ");
        callBuilder.OpenComponent<MudText>(7);
        callBuilder.AddComponentParameter(8, "Typo", Typo.inherit);
        callBuilder.AddComponentParameter(9, "class", "color-primary--600 typo__400--20");
        callBuilder.AddComponentParameter(10, "ChildContent", (RenderFragment)BuildStatusContent);
        callBuilder.CloseComponent();
    }

    private void BuildStatusContent(RenderTreeBuilder statusBuilder)
    {
        // Matches the timer's start condition in OnParametersSet; in any other case the
        // caller-supplied StatusText is shown instead.
        if (CallStatus == Account.Domain.Enums.CallStatus.InProgress && CallStart.HasValue)
        {
            statusBuilder.AddContent(11, ElapsedString);
            // The span is emitted even when not on hold, so only its text changes when OnHold
            // toggles.
            statusBuilder.OpenElement(12, "span");
            statusBuilder.AddAttribute(13, "class", "ml-1");
            if (OnHold)
            {
                statusBuilder.AddContent(14, $"({ActiveCallResource.OnHold})");
            }
            statusBuilder.CloseElement();
            return;
        }

        statusBuilder.AddContent(15, StatusText);
    }
}
