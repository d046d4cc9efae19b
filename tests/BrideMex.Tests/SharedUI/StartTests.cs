using Bunit;
using Microsoft.AspNetCore.Authorization;
using BrideMex.Account.Application.Services;
using BrideMex.Web;
using Microsoft.Extensions.DependencyInjection;

namespace BrideMex.Tests.SharedUI;

/// <summary>The app as the start renders it, over the fake backend the program registers.</summary>
public class StartTests : TestContext
{
    public StartTests()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddProgramServices();
        // The routed pages authorize: the framework's service in place of bunit's throwing placeholder.
        Services.AddScoped<IAuthorizationService, DefaultAuthorizationService>();
    }

    [Fact]
    public void Start_LoadsTheCurrencies_AndPlacesTheSmallScreenPrompt()
    {
        var app = RenderComponent<App>();

        var baseInfo = Services.GetRequiredService<IBaseInfoServices>();
        app.WaitForAssertion(() => Assert.Equal(("USD", 8), (baseInfo.BaseCurrency, baseInfo.AvailableCurrencies.Count)), TimeSpan.FromSeconds(5));
        Assert.NotEmpty(app.FindAll(".screen-size-manager"));
    }
}
