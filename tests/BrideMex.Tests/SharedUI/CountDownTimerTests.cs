/*
 * Renders CountDownTimer with bUnit and checks what it shows: the time left in a chip, a progress
 * spinner in place of the chip once the expiration passes, and no more clock reads after disposal.
 * The constructor's scoped DateTimeService serves the first two tests.
 */
using Bunit;
using BrideMex.Shared.Infrastructure.Services.DateTimeService;
using BrideMex.SharedUI.Components.Common;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;

namespace BrideMex.Tests.SharedUI;

public class CountDownTimerTests : TestContext
{
    public CountDownTimerTests()
    {
        Services.AddMudServices();
        Services.AddScoped<IDateTimeService, DateTimeService>();
        JSInterop.Mode = JSRuntimeMode.Loose;
    }

    [Theory]
    [InlineData(3930.9, "01:05:30", 0)]
    [InlineData(249.9, "04:09", 0)]
    [InlineData(249.9, "04:09", 5)]
    public void ShowsTheTimeLeft(double seconds, string shown, int hoursAheadOfLocal)
    {
        var expiration = DateTimeOffset.Now.AddSeconds(seconds);
        // The expiration is moved to another offset without changing the instant, so the third
        // case expects the same text as the second; 249.9 s shows "04:09" because the fraction is
        // dropped and no hours are shown.
        var timer = RenderComponent<CountDownTimer>(p => p.Add(c => c.ExpirationAt, expiration.ToOffset(expiration.Offset.Add(TimeSpan.FromHours(hoursAheadOfLocal)))));

        // Retries until the asynchronously updated chip matches; 3930 s is 1 h 5 min 30 s.
        timer.WaitForAssertion(() => Assert.Equal(shown, timer.Find(".mud-chip").TextContent.Trim()));
    }

    [Fact]
    public void WhenTheTimeRunsOut_ShowsTheSpinner()
    {
        var timer = RenderComponent<CountDownTimer>(p => p.Add(c => c.ExpirationAt, DateTimeOffset.Now.AddSeconds(1)));
        Assert.NotEmpty(timer.FindAll(".mud-chip"));

        timer.WaitForAssertion(() => Assert.NotEmpty(timer.FindAll(".mud-progress-circular")), TimeSpan.FromSeconds(4));
        Assert.Empty(timer.FindAll(".mud-chip"));
    }

    [Fact]
    public void OnceRemoved_ItStopsTicking()
    {
        var clock = new CountingClock();
        // Added after the scoped DateTimeService, so the timer resolves this counting clock
        // instead.
        Services.AddSingleton<IDateTimeService>(clock);
        RenderComponent<CountDownTimer>(p => p.Add(c => c.ExpirationAt, DateTimeOffset.Now.AddMinutes(1)));
        DisposeComponents();
        // The first pause lets a tick already under way finish; the count must then stay unchanged
        // for 1.5 seconds.
        Thread.Sleep(200);
        var reads = clock.Reads;

        Thread.Sleep(1500);
        Assert.Equal(reads, clock.Reads);
    }

    private class CountingClock : IDateTimeService
    {
        /// <summary>
        /// A field rather than a property, so Interlocked can increment it by reference from timer
        /// threads.
        /// </summary>
        public int Reads;
        public DateTime Now { get { Interlocked.Increment(ref Reads); return DateTime.Now; } }
        public DateTime UtcNow => DateTime.UtcNow;
    }
}
