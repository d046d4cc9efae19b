/*
 * Listens for the SIP service's active-call-end event and shows a CallInfoDialog for the ended
 * call. If the user is on an active-call page, it navigates to calls/call, keeps the call in
 * ActiveCall, and opens the dialog from a one-shot LocationChanged handler after the navigation.
 * On any other page the dialog opens immediately. Dispose removes both event subscriptions.
 */
using System;
using System.Threading.Tasks;
using MudBlazor;
using Microsoft.JSInterop;
using Microsoft.Extensions.Logging;
using BrideMex.SharedUI.Components.Dialogs;
using Microsoft.AspNetCore.Components.Routing;
using BrideMex.Account.Application.Services;
using Microsoft.AspNetCore.Components;

namespace BrideMex.SharedUI.Components.ActiveCall;
public class EndCallHandler : ComponentBase, IDisposable
{
    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    private IWebSipService WebSipService { get; set; } = default!;

    [Inject]
    private IDialogService DialogService { get; set; } = default!;

    [Inject]
    private ILogger<EndCallHandler> Logger { get; set; } = default!;

    [Inject]
    private IJSRuntime JsRuntime { get; set; } = default!;

    private string CallsPath { get; set; } = string.Empty;

    private Account.Domain.Models.Calls.ActiveCall ActiveCall { get; set; } = default!;

    public void Dispose()
    {
        // Removing a handler that was never added does nothing, so this also works when no
        // navigation was pending.
        NavigationManager.LocationChanged -= HandleLocationChanged;
        WebSipService.OnActiveCallEnd -= OnActiveCallEnd;
    }

    protected override void OnInitialized()
    {
        var templatePath = "calls/active-call/{CallId}";

        // Everything before the first brace becomes the prefix, so this template yields
        // "/calls/active-call/".
        var indexOfOpenBrace = templatePath.IndexOf('{');
        CallsPath = "/" + (indexOfOpenBrace != -1 ? templatePath[..indexOfOpenBrace] : templatePath);

        WebSipService.OnActiveCallEnd += OnActiveCallEnd;
    }

    private async void OnActiveCallEnd(Account.Domain.Models.Calls.ActiveCall activeCall)
    {
        // Only the URI's path is compared, so query strings and fragments do not affect the
        // case-sensitive prefix match.
        var locationPath = new Uri(NavigationManager.Uri).AbsolutePath;

        // Check if user is currently on calls page and navigate to call page.
        if (locationPath.StartsWith(CallsPath))
        {
            // Subscribing before NavigateTo ensures the change raised by this navigation is
            // caught; the call is stored because the handler receives only location arguments.
            NavigationManager.LocationChanged += HandleLocationChanged;
            ActiveCall = activeCall;
            NavigationManager.NavigateTo("calls/call");
        }
        else
        {
            await OpenHungUpDialog(activeCall);
        }
    }

    private async void HandleLocationChanged(object? sender, LocationChangedEventArgs e)
    {
        // Unsubscribing first makes the handler run once, for the navigation started in
        // OnActiveCallEnd.
        NavigationManager.LocationChanged -= HandleLocationChanged;
        await HandleLocationChangedTask();
    }

    private async Task HandleLocationChangedTask()
    {
        await OpenHungUpDialog(ActiveCall);
        // Cleared after the dialog call returns, so the call is held only for that one pending
        // dialog.
        ActiveCall = null!;
    }

    private async Task OpenHungUpDialog(Account.Domain.Models.Calls.ActiveCall activeCall)
    {
        try
        {
            var parameters = new DialogParameters
            {
               { "Call", activeCall }
            };


            // The dialog gets a fixed "-" for these three fields; only Call carries data.
            parameters.Add("HangedUp","-");
            parameters.Add("WifiUsage", "-");
            parameters.Add("Mobile", "-");

            // With BackdropClick false, a click outside the dialog does not close it.
            var options = new DialogOptions
            {
                MaxWidth = MaxWidth.Large,
                NoHeader = true,
                BackdropClick = false,
                BackgroundClass = "dialog-blur-background"
            };

            await DialogService.ShowAsync<CallInfoDialog>(string.Empty, parameters, options);
        }
        catch (Exception ex)
        {
            // Failures are logged, not rethrown; both callers are async void event handlers, where
            // an escaping exception would reach no awaiting code.
            Logger.LogError(ex, "Error in Opening End Call Dialog");
        }

    }
}
