/*
 * Bridges push notification setup to JavaScript functions in the page through IJSRuntime, and
 * registers any token it obtains with the profile service.
 */
using System;
using System.Threading.Tasks;
using Microsoft.JSInterop;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Application.Services;
using BrideMex.Shared.Infrastructure.Services.Configuration;

namespace BrideMex.Web.Infrastructure.Services;

public class WebPushNotificationService: IPushNotificationService
{
    private readonly IJSRuntime _jsRuntime;
    private readonly IBrideMexConfiguration _configuration;
    private readonly IProfileService _profileService;

    public WebPushNotificationService(IJSRuntime jsRuntime, IBrideMexConfiguration configuration, IProfileService profileService)
    {
        _jsRuntime = jsRuntime;
        _configuration = configuration;
        _profileService = profileService;
    }

    public async Task Active(bool showGuide = false)
    {
        try
        {
            // enableFCM receives the configured base address and whether to show a guide, and
            // returns the token. A null, empty or whitespace result skips the profile update.
            var token = await _jsRuntime.InvokeAsync<string>("enableFCM", _configuration.BaseAddress, showGuide);
            if (!string.IsNullOrWhiteSpace(token))
            {
                await _profileService.UpdateNotificationTokenAsync(token);
            }
        }
        catch (Exception ex)
        {
            // Failures are only written to the console, so callers never see an exception from
            // Active.
            Console.WriteLine(ex);
        }
    }

    public async Task<bool> GetStatus()
    {
        // There is no try block here, so JavaScript interop errors reach the caller.
        return await _jsRuntime.InvokeAsync<bool>("checkFCMStatus");
    }

    public async Task Disable()
    {
        try
        {
            // Passes the configured BackendUrl. The returned bool is discarded, and errors only go
            // to the console.
            await _jsRuntime.InvokeAsync<bool>("deleteFCMToken", _configuration.BackendUrl);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
        }
    }
}
