/*
 * Reads the browser name, browser version and operating system from three global JavaScript
 * functions when InitializeAsync runs, and keeps them for the UserAgent property.
 */
using Microsoft.JSInterop;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models;

namespace BrideMex.Web.Infrastructure.Services;

public class UserAgentInformationService : IUserAgentInformationService
{
    private IJSRuntime _jsRuntime;
    private UserAgentInformation? _userAgent;

    public UserAgentInformationService(IJSRuntime jsRuntime)
    {
        _jsRuntime = jsRuntime;
    }

    /// <summary>
    /// Reading UserAgent before InitializeAsync has completed throws a NullReferenceException with
    /// a message instead of returning null.
    /// </summary>
    public UserAgentInformation UserAgent => _userAgent ?? throw new NullReferenceException("UserAgentInformation is null");

    public async Task InitializeAsync()
    {
        string browser = await _jsRuntime.InvokeAsync<string>("getBrowserName");
        string version = await _jsRuntime.InvokeAsync<string>("getBrowserVersion");
        string platform = await _jsRuntime.InvokeAsync<string>("getOperatingSystem");

        _userAgent = new UserAgentInformation(browser, version, platform);
    }
}
