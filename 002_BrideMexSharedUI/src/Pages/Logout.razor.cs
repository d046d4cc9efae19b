/*
 * Ends a session when it is opened at "logout". It first disconnects the SIP service and disposes
 * the user-notifications hub service, logging any exception from those steps. The finally block
 * then always logs the user out and navigates to "qr-code-login", so sign-out and the redirect
 * happen even if the teardown throws.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Services;
using BrideMex.Shared.Infrastructure.Services.Hub;

namespace BrideMex.SharedUI.Pages;

[Route(ROUTE)]
public class Logout : ComponentBase
{
    #region Fields
    private const string ROUTE = "logout";
    #endregion

    #region Injected Properties

    [Inject] public IAuthenticationService AuthenticationService { get; set; }
    [Inject] private IWebSipService WebSipService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IUserNotificationsHubService UserNotificationsHubService { get; set; }
    [Inject] private ILogger<Logout> Logger { get; set; }
    #endregion

    #region Methods

    protected override async Task OnInitializedAsync()
    {
        try
        {
            await WebSipService.Disconnect();
            // The cast throws InvalidCastException if the injected implementation is not
            // IAsyncDisposable; the catch below logs that like any other teardown failure.
            await ((IAsyncDisposable)UserNotificationsHubService).DisposeAsync();
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Error in logout");
        }
        finally
        {
            // Runs in finally so the user is logged out even when disconnecting or disposing
            // fails.
            await AuthenticationService.Logout();
            NavigationManager.NavigateTo("qr-code-login");
        }

        StateHasChanged();
    }
    #endregion
}
