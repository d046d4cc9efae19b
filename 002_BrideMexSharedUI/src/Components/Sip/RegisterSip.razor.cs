/*
 * Registers the SIP service once when the component initializes. If registration throws, it marks
 * the service as not registered, shows an error toast whose retry action runs the same
 * initialization again, and logs the exception.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Services;
using BrideMex.SharedUI.Utilities;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components.Sip;

public class RegisterSip : ComponentBase
{
    [Inject] private IWebSipService WebSipService { get; set; }
    [Inject] private ToastUtil Toast { get; set; }
    [Inject] private ILogger<RegisterSip> Logger { get; set; }

    protected override async Task OnInitializedAsync()
    {
        try
        {
            await WebSipService.Register();
        }
        catch (Exception ex)
        {
            WebSipService.SipIsRegistered = false;
            Toast.ShowError(UnknownErrorResource.SomethingIsWrong, UnknownErrorResource.WeWereUnableToConnect, UnknownErrorResource.Close, UnknownErrorResource.TryAgain, async () =>
            {
                // The retry calls the lifecycle method directly, so each click makes one new
                // registration attempt. A new failure shows another toast.
                await OnInitializedAsync();
            } );
            Logger.LogError(ex, "Error in register SIP service");
        }
    }
}
