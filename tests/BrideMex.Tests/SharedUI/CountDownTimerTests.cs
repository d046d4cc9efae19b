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
    [InlineData(3930.9, "01:05:30")]
    [InlineData(249.9, "04:09")]
    public void ShowsTheTimeLeft(double seconds, string shown)
    {
        var timer = RenderComponent<CountDownTimer>(p => p.Add(c => c.ExpirationAt, DateTimeOffset.Now.AddSeconds(seconds)));

        timer.WaitForAssertion(() => Assert.Equal(shown, timer.Find(".mud-chip").TextContent.Trim()));
    }

    [Fact]
    public void WhenTheTimeRunsOut_ShowsTheSpinner()
    {
        var timer = RenderComponent<CountDownTimer>(p => p.Add(c => c.ExpirationAt, DateTimeOffset.Now.AddSeconds(1)));
        Assert.NotEmpty(timer.FindAll(".mud-chip"));

        // The timer expires after one second. Four seconds allows for the ticks before the spinner
        // replaces the chip.
        timer.WaitForAssertion(() => Assert.NotEmpty(timer.FindAll(".mud-progress-circular")), TimeSpan.FromSeconds(4));
        Assert.Empty(timer.FindAll(".mud-chip"));
    }
}
