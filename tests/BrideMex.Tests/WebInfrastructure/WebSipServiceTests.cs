/*
 * Drives WebSipService over a SipSharp instance, a TestNavigation, a fake user info service and
 * the local storage, profile and token state from WebServices, then checks its call lists,
 * navigation and events. Call setup finishes asynchronously, so tests poll the status up to 50
 * times at 100 ms, about 5 seconds, before holding or hanging up. Call components are rendered
 * with bUnit, and service calls made while a component is live run inside InvokeAsync.
 */
using System.Text.RegularExpressions;
using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.Calls;
using BrideMex.Packages.SipSharp;
using BrideMex.Shared.FakeInfrastructure.FakeServices;
using BrideMex.Account.Application.Services;
using BrideMex.SharedUI.Components.ActiveCall;
using ActiveCallMinimized = BrideMex.SharedUI.Components.ActiveCallMinimized.ActiveCallMinimized;
using BrideMex.SharedUI.Components.IncomingCall;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;
using BrideMex.Web.Infrastructure.Services;
using Blazored.LocalStorage;
using Bunit;
using Fluxor;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;

namespace BrideMex.Tests.WebInfrastructure;

public class WebSipServiceTests
{
    [Fact]
    public async Task OutgoingCall_IsListedUntilHungUp()
    {
        var navigation = new TestNavigation();
        var sip = await Create(navigation);
        ActiveCall? ended = null;
        sip.OnActiveCallsChange += () => { };
        sip.OnActiveCallEnd += call => ended = call;

        // The space in the dialled number is dropped, giving User "551234". The service also
        // navigates to the active-call page for the new call's id.
        await sip.Call("55 1234", false);
        var call = Assert.Single(sip.ActiveCalls);
        Assert.Equal(("551234", "http://app.test/calls/active-call/" + call.Id), (call.User, navigation.Uri));
        for (var i = 0; i < 50 && call.Status != CallStatus.InProgress; i++)
            await Task.Delay(100);
        Assert.Equal(CallStatus.InProgress, call.Status);

        // Hanging up removes the call from ActiveCalls and raises OnActiveCallEnd with the call
        // already Terminated.
        await sip.HangUp(call.Id);
        Assert.Empty(sip.ActiveCalls);
        Assert.Equal(CallStatus.Terminated, ended?.Status);
    }

    [Fact]
    public async Task HeldCall_ShowsItsRunningTimeAndOnHold()
    {
        var sip = await Create(new TestNavigation());
        sip.OnActiveCallsChange += () => { };
        await sip.Call("551234", false);
        var call = Assert.Single(sip.ActiveCalls);
        for (var i = 0; i < 50 && call.Status != CallStatus.InProgress; i++)
            await Task.Delay(100);
        await sip.Hold(call);

        using var ui = new TestContext();
        ui.Services.AddMudServices();
        // Loose mode makes unplanned JavaScript interop calls return defaults instead of throwing.
        ui.JSInterop.Mode = JSRuntimeMode.Loose;
        var status = ui.RenderComponent<ActiveCallStatus>(p => p.Add(c => c.CallStatus, call.Status).Add(c => c.StatusText, call.StatusText)
            .Add(c => c.CallStart, call.StartDate).Add(c => c.OnHold, call.OnHold));
        // The call started moments ago, so the text must read 00:00:0 plus one digit, followed by
        // the on-hold resource in parentheses. The resource is escaped so its characters match
        // literally.
        Assert.Matches(@"00:00:0\d" + Regex.Escape($"({ActiveCallResource.OnHold})"), status.Find(".active-call-status").TextContent);
    }

    [Fact]
    public void ACallInProgressAgain_KeepsCounting()
    {
        using var ui = new TestContext();
        ui.Services.AddMudServices();
        ui.JSInterop.Mode = JSRuntimeMode.Loose;
        KeepsCounting(ui.RenderComponent<ActiveCallStatus>(Started()), ".active-call-status");
        KeepsCounting(ui.RenderComponent<ActiveCallMinimized>(Started()), ".call-minimized__duration");
    }

    /// <summary>
    /// CallStart is passed as a nullable DateTime five seconds in the past, so the shown duration
    /// starts above zero.
    /// </summary>
    private static ComponentParameter[] Started() => [("CallStatus", CallStatus.InProgress), ("CallStart", (DateTime?)DateTime.Now.AddSeconds(-5))];

    /// <summary>
    /// This ends the call, starts it again, then waits up to 3 seconds for the shown duration to
    /// change. A timer that stayed frozen after the status round trip would fail the wait.
    /// </summary>
    private static void KeepsCounting<T>(IRenderedComponent<T> call, string duration) where T : Microsoft.AspNetCore.Components.IComponent
    {
        call.SetParametersAndRender(("CallStatus", CallStatus.Terminated));
        call.SetParametersAndRender(("CallStatus", CallStatus.InProgress));
        var shown = call.Find(duration).TextContent;
        call.WaitForAssertion(() => Assert.NotEqual(shown, call.Find(duration).TextContent), TimeSpan.FromSeconds(3));
    }

    [Fact]
    public async Task HoldIsAnnounced_AndEndAndAcceptEndsTheLiveCallWithNoCallPageOpen()
    {
        var sip = await Create(new TestNavigation());
        using var ui = new TestContext();
        // The container resolves the service under test through IWebSipService and also needs a
        // ToastUtil.
        ui.Services.AddMudServices().AddSingleton<IWebSipService>(sip).AddScoped<ToastUtil>();
        ui.JSInterop.Mode = JSRuntimeMode.Loose;
        var box = ui.RenderComponent<IncomingCallContainer>();
        var call = await box.InvokeAsync(async () => { await sip.Call("551234", false); return sip.ActiveCalls.Single(); });
        for (var i = 0; i < 50 && call.Status != CallStatus.InProgress; i++)
            await Task.Delay(100);

        // With the live call on hold, the ringing call offers a plain Answer.
        await box.InvokeAsync(async () => { await sip.Hold(call); await SipSharp.RingIn("+60123456789", "Jane Roe"); });
        Assert.Contains(IncomingCallResource.Answer, box.Markup);
        // Once the call is live again, the box offers HoldAndAccept instead.
        await box.InvokeAsync(() => sip.UnHold(call));
        Assert.Contains(IncomingCallToCallResource.HoldAndAccept, box.Markup);

        // End-and-accept leaves only the answered caller in ActiveCalls.
        await box.InvokeAsync(() => sip.HangUpAndAnswer(Assert.Single(sip.IncomingCalls).Id));
        Assert.Equal("+60123456789", Assert.Single(sip.ActiveCalls).User);
    }

    [Fact]
    public async Task EndAndAccept_EndsTheLiveCallBeforeTheHeldCallOnScreen()
    {
        var sip = await Create(new TestNavigation());
        sip.OnActiveCallsChange += () => { };
        sip.OnIncomingCallsChange += () => { };
        await sip.Call("551234", false);
        var held = sip.ActiveCalls.Single();
        for (var i = 0; i < 50 && held.Status != CallStatus.InProgress; i++)
            await Task.Delay(100);
        await sip.Hold(held);
        await SipSharp.RingIn("+60123456789", "Jane Roe");
        // Answering the second caller leaves two active calls: the held first call and the live
        // second call.
        await sip.Answer(Assert.Single(sip.IncomingCalls).Id);
        // The on-screen call now points at the held call, so the next step must tell the displayed
        // call apart from the live one.
        sip.CurrentActiveCallId = held.Id;

        await SipSharp.RingIn("+60198765432", "Joe Bloggs");
        // The live +60123456789 call is ended, not the held call on screen. The first call
        // survives, still on hold, next to the new caller.
        await sip.HangUpAndAnswer(Assert.Single(sip.IncomingCalls).Id);
        Assert.Equal(["551234", "+60198765432"], sip.ActiveCalls.Select(c => c.User));
        Assert.True(held.OnHold);
    }

    /// <summary>
    /// Each call builds fresh WebServices, so the store and local storage are not shared between
    /// tests.
    /// </summary>
    private static async Task<WebSipService> Create(TestNavigation navigation)
    {
        var web = await WebServices.Create();
        return new WebSipService(new SipSharp(), navigation, new FakeUserInfoService(), web.GetRequiredService<ILocalStorageService>(),
            web.GetRequiredService<IState<Web.Infrastructure.Stores.Profile.ProfileState>>(),
            web.GetRequiredService<IState<Web.Infrastructure.Stores.Token.TokenInfoState>>());
    }
}
