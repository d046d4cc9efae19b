using BrideMex.Account.Domain.Enums;
using BrideMex.Account.Domain.Models.Calls;
using BrideMex.Packages.SipSharp;
using BrideMex.Shared.FakeInfrastructure.FakeServices;
using BrideMex.Web.Infrastructure.Services;
using Blazored.LocalStorage;
using Fluxor;
using Microsoft.Extensions.DependencyInjection;

namespace BrideMex.Tests.WebInfrastructure;

public class WebSipServiceTests
{
    [Fact]
    public async Task OutgoingCall_IsListedUntilHungUp()
    {
        var web = await WebServices.Create();
        var navigation = new TestNavigation();
        var sip = new WebSipService(new SipSharp(), navigation, new FakeUserInfoService(), web.GetRequiredService<ILocalStorageService>(),
            web.GetRequiredService<IState<Web.Infrastructure.Stores.Profile.ProfileState>>(),
            web.GetRequiredService<IState<Web.Infrastructure.Stores.Token.TokenInfoState>>());
        ActiveCall? ended = null;
        sip.OnActiveCallsChange += () => { };
        sip.OnActiveCallEnd += call => ended = call;

        await sip.Call("55 1234", false);
        var call = Assert.Single(sip.ActiveCalls);
        Assert.Equal(("551234", "http://app.test/calls/active-call/" + call.Id), (call.User, navigation.Uri));
        for (var i = 0; i < 50 && call.Status != CallStatus.InProgress; i++)
            await Task.Delay(100);
        Assert.Equal(CallStatus.InProgress, call.Status);

        await sip.HangUp(call.Id);
        Assert.Empty(sip.ActiveCalls);
        Assert.Equal(CallStatus.Terminated, ended?.Status);
    }
}
