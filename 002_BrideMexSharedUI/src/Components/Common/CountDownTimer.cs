/*
 * Shows the time left until ExpirationAt as a small chip, optionally wrapped in a tooltip, and
 * switches to a spinning progress indicator once that moment has passed. A System.Threading.Timer
 * started in InitTimer ticks every second on a thread-pool thread. Each tick recomputes the shared
 * _remainedTimeStr field and asks the renderer to redraw through InvokeAsync. Once the expiry has
 * passed, the tick disposes and clears the timer so a later parameter update can start a fresh
 * one, and Dispose stops the ticks when the component is removed.
 */
using System.Threading;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using BrideMex.Shared.Infrastructure.Services.DateTimeService;

namespace BrideMex.SharedUI.Components.Common
{
    public class CountDownTimer : ComponentBase, IDisposable
    {
        /// <summary>
        /// Formatted remaining time, written by the timer thread and read by BuildRenderTree; it
        /// stays empty until the first tick.
        /// </summary>
        private string _remainedTimeStr = string.Empty;
        [Parameter] public Color Color { get; set; }
        [Parameter] public string TooltipMessage { get; set; } = string.Empty;
        /// <summary>
        /// Compared with IDateTimeService.Now both in each tick and during rendering.
        /// </summary>
        [Parameter] public DateTimeOffset ExpirationAt { get; set; }
        [Inject] private IDateTimeService DateTimeService { get; set; }
        private Timer? _timer;
        /// <summary>
        /// Disposing releases the timer, so it stops re-rendering a component that is gone.
        /// </summary>
        public void Dispose() => _timer?.Dispose();
        protected override void OnInitialized()
        {
            InitTimer();
        }

        protected override void OnParametersSet()
        {
            InitTimer();
        }
        /// <summary>
        /// Runs from both OnInitialized and OnParametersSet, but the null check keeps it to one
        /// timer at a time; the zero due time makes the first tick fire right away.
        /// </summary>
        private void InitTimer()
        {
            if (_timer == null)
            {
                _timer = new Timer(TimerElapsed, null, TimeSpan.Zero, TimeSpan.FromSeconds(1));
            }
        }

        private void TimerElapsed(object? state)
        {
            // The comparison is strictly greater, so at exactly ExpirationAt the tick still
            // formats "00:00" and keeps the timer running.
            if (DateTimeService.Now > ExpirationAt)
            {
                _timer?.Dispose();
                // Clearing the field lets InitTimer create a new timer if parameters are set
                // again, for example with a later ExpirationAt.
                _timer = null;
            }
            else
            {
                // The remaining time is ExpirationAt minus the local Now, both as absolute times,
                // like the expiry check above.
                var remainedTime = ExpirationAt - DateTimeService.Now;
                // Example: 1 h 2 min 3 s left gives "01:02:03"; 4 min 5 s left has Hours 0 and
                // gives "04:05".
                _remainedTimeStr = remainedTime.ToString(remainedTime.Hours > 0 ? @"hh\:mm\:ss" : @"mm\:ss");
            }

            // The timer callback runs off the renderer's context, so StateHasChanged must be
            // marshalled through InvokeAsync; it runs in both branches so that the expired state
            // also gets rendered.
            _ = InvokeAsync(StateHasChanged);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Reads Now again instead of relying on the timer, so the choice between chip and
            // spinner matches the clock at render time; >= keeps the chip at the exact expiry
            // instant.
            if (ExpirationAt >= DateTimeService.Now)
            {
                if (string.IsNullOrWhiteSpace(TooltipMessage))
                {
                    builder.OpenComponent<MudChip<string>>(0);
                    builder.AddComponentParameter(1, "Variant", Variant.Text);
                    builder.AddComponentParameter(2, "Color", Color);
                    builder.AddComponentParameter(3, "Size", Size.Small);
                    builder.AddComponentParameter(4, "ChildContent", (RenderFragment)((builder2) =>
                    {
                        builder2.OpenComponent<MudIcon>(5);
                        builder2.AddComponentParameter(6, "Icon", "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M 21 12 C 21 16.96875 16.96875 21 12 21 C 7.03125 21 3 16.96875 3 12 C 3 7.03125 7.03125 3 12 3 C 16.96875 3 21 7.03125 21 12 Z M 21 12 \"/>\n    </svg>");
                        builder2.AddComponentParameter(7, "Color", Color);
                        builder2.AddComponentParameter(8, "Size", Size.Small);
                        builder2.AddComponentParameter(9, "Class", "count-down-timer__dot mr-1");
                        builder2.CloseComponent();
                        builder2.AddMarkupContent(10, "\n            ");
                        builder2.AddContent(11, _remainedTimeStr);
                    }));
                    builder.CloseComponent();
                }
                else
                {
                    builder.OpenComponent<MudTooltip>(12);
                    builder.AddComponentParameter(13, "Class", "base-tooltip count-down-timer__tooltip typo__900--12");
                    builder.AddComponentParameter(14, "ChildContent", (RenderFragment)((builder2) =>
                    {
                        builder2.OpenComponent<MudChip<string>>(15);
                        builder2.AddComponentParameter(16, "Variant", Variant.Text);
                        builder2.AddComponentParameter(17, "Color", Color);
                        builder2.AddComponentParameter(18, "Size", Size.Small);
                        builder2.AddComponentParameter(19, "ChildContent", (RenderFragment)((builder3) =>
                        {
                            builder3.OpenComponent<MudIcon>(20);
                            builder3.AddComponentParameter(21, "Icon", "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M 21 12 C 21 16.96875 16.96875 21 12 21 C 7.03125 21 3 16.96875 3 12 C 3 7.03125 7.03125 3 12 3 C 16.96875 3 21 7.03125 21 12 Z M 21 12 \"/>\n    </svg>");
                            builder3.AddComponentParameter(22, "Color", Color);
                            builder3.AddComponentParameter(23, "Size", Size.Small);
                            builder3.AddComponentParameter(24, "Class", "count-down-timer__dot mr-1");
                            builder3.CloseComponent();
                            builder3.AddMarkupContent(25, "\n                    ");
                            builder3.AddContent(26, _remainedTimeStr);
                        }));
                        builder2.CloseComponent();
                    }));
                    builder.AddComponentParameter(27, "TooltipContent", (RenderFragment)((builder2) =>
                    {
                        // TooltipMessage is a composite format string whose {0} receives the
                        // span-wrapped time, so "Ends in {0}" becomes "Ends in
                        // <span>04:05</span>"; braces that are not valid placeholders make
                        // string.Format throw, and the result is rendered as raw markup.
                        builder2.AddContent(28, new MarkupString(string.Format(TooltipMessage, $"<span>{_remainedTimeStr}</span>")));
                    }));
                    builder.CloseComponent();
                }
            }
            else
            {
                builder.OpenComponent<MudProgressCircular>(29);
                builder.AddComponentParameter(30, "Color", Color);
                builder.AddComponentParameter(31, "Size", Size.Small);
                builder.AddComponentParameter(32, "Indeterminate", true);
                builder.AddComponentParameter(33, "Class", "mr-1");
                builder.CloseComponent();
            }
        }
    }
}
