/*
 * Renders the root App component with the app's own service registrations. It checks that loading
 * completes and that the small-screen prompt is placed, and that the download-app route opens
 * signed out without that prompt.
 */
using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using BrideMex.Account.Application.Common.Constants;
using BrideMex.Account.Application.Services;
using BrideMex.Web;
using BrideMex.Web.Infrastructure.Resources;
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
        // The fake base info is expected to give USD as the base currency and eight available
        // currencies, once App's startup loading has finished.
        app.WaitForAssertion(() => Assert.Equal(("USD", 8), (baseInfo.BaseCurrency, baseInfo.AvailableCurrencies.Count)), TimeSpan.FromSeconds(5));
        Assert.NotEmpty(app.FindAll(".screen-size-manager"));
    }

    [Fact]
    public void DownloadAppRoute_OpensSignedOut_WithoutThePrompt()
    {
        // Navigation happens before rendering, so the router resolves the download route on its
        // first render.
        Services.GetRequiredService<NavigationManager>().NavigateTo(Routes.DOWNLOAD_APP);
        var app = RenderComponent<App>();

        app.WaitForAssertion(() => Assert.Contains(ScreenSizeManagerResource.DownloadMessage, app.Markup), TimeSpan.FromSeconds(5));
        // The prompt element is expected to be absent on this route, while its download message is
        // still shown.
        Assert.Empty(app.FindAll(".screen-size-manager"));
    }
}
