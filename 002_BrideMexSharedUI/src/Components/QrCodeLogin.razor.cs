/*
 * Runs a sign-in by QR code. On startup it connects the hub service if it is disconnected, asks it
 * for a code, and works out when that code expires. A one-second timer checks that expiry and
 * re-renders once the code has lapsed. When the hub reports the code as connected, ExecuteLogin
 * sends the code, the connection id and a stored device id through the LoginWithQrCode callback.
 * It then moves to the dashboard on success or keeps the returned error, and disposes the hub
 * afterwards. Failures are recorded in fields instead of being thrown.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Logging;
using BrideMex.Account.Application.Common.Extensions;
using BrideMex.Account.Application.Services;
using BrideMex.Account.Domain.Models.ApiRequestModels;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.Infrastructure.Services.DateTimeService;
using BrideMex.Shared.Infrastructure.Services.Hub;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.SharedUI.Components;

public partial class QrCodeLogin : IDisposable
{
    private const string RefreshIcon = "<svg style=\"width:24px;height:24px\" viewBox=\"0 0 24 24\">\n    <path d=\"M12.0381 19.5C9.94431 19.5 8.17088 18.7735 6.71776 17.3207C5.26464 15.8679 4.53809 14.0948 4.53809 12.0015C4.53809 9.90818 5.26464 8.13461 6.71776 6.68077C8.17088 5.22692 9.94431 4.5 12.0381 4.5C13.2073 4.5 14.3137 4.75994 15.3573 5.27982C16.4009 5.79969 17.2688 6.53335 17.9611 7.4808V5.25C17.9611 5.0375 18.033 4.85938 18.1768 4.71563C18.3207 4.57188 18.4989 4.5 18.7114 4.5C18.924 4.5 19.1021 4.57188 19.2457 4.71563C19.3893 4.85938 19.4611 5.0375 19.4611 5.25V9.7115C19.4611 9.96758 19.3745 10.1822 19.2012 10.3555C19.028 10.5287 18.8133 10.6153 18.5572 10.6153H14.0957C13.8833 10.6153 13.7051 10.5434 13.5614 10.3996C13.4176 10.2558 13.3458 10.0776 13.3458 9.86502C13.3458 9.65242 13.4176 9.47433 13.5614 9.33075C13.7051 9.18717 13.8833 9.11538 14.0957 9.11538H17.2957C16.7688 8.14999 16.0381 7.38941 15.1034 6.83363C14.1688 6.27786 13.147 5.99997 12.0381 5.99997C10.3714 5.99997 8.95473 6.58331 7.78806 7.74997C6.62139 8.91664 6.03806 10.3333 6.03806 12C6.03806 13.6666 6.62139 15.0833 7.78806 16.25C8.95473 17.4166 10.3714 18 12.0381 18C13.2003 18 14.2643 17.6948 15.2299 17.0846C16.1956 16.4743 16.9272 15.6602 17.4246 14.6423C17.5195 14.4602 17.6589 14.333 17.8429 14.2605C18.0268 14.1881 18.2143 14.1839 18.4054 14.248C18.6092 14.3121 18.7518 14.4455 18.8332 14.648C18.9146 14.8506 18.9079 15.0429 18.813 15.225C18.1938 16.5198 17.2797 17.556 16.0707 18.3336C14.8617 19.1112 13.5175 19.5 12.0381 19.5Z\"/>\n    </svg>";

    /// <summary>
    /// Must be set before the hub can trigger ExecuteLogin, which calls it without a null check.
    /// </summary>
    [Parameter] public Func<LoginQrCodeRequest, Task<ApiResponseBase<TokenResponse>>>? LoginWithQrCode { get; set; }

    [Inject] private IQrCodeHubService QrCodeHubService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private ILogger<QrCodeLogin> Logger { get; set; } = null!;
    [Inject] private IDateTimeService DateTimeService { get; set; } = null!;
    [Inject] private IPlatformStorageService PlatformStorage { get; set; } = null!;

    private string _qrCode = string.Empty;
    private bool _isLoaded;
    private bool _unknownError;
    /// <summary>
    /// Starts true, so the code counts as expired until a generation succeeds.
    /// </summary>
    private bool _isQrCodeExpired = true;
    private Error _error = new();
    /// <summary>
    /// True from the start of each generation attempt until that attempt finishes through success,
    /// failure or an exception.
    /// </summary>
    private bool _isRefreshing = true;
    /// <summary>
    /// Absolute expiry instant: if CreatedAt parses to 10:00:00 and Ttl is 60, this holds 10:01:00.
    /// </summary>
    private DateTime _expireTime;
    private Timer? _timer;

    /// <summary>
    /// Releases the timer, so a code that has not expired yet stops ticking once the page is gone.
    /// </summary>
    public void Dispose() => _timer?.Dispose();

    protected override async Task OnInitializedAsync()
    {
        _isLoaded = true;
        await GenerateNewQrCode();
    }

    /// <summary>
    /// The hub calls this handler once a code is connected. StateHasChanged goes through
    /// InvokeAsync so it runs on the renderer's dispatcher.
    /// </summary>
    private async Task ExecuteLogin(Guid qrCode, string connectionId)
    {
        _isLoaded = false;
        try
        {
            await InvokeAsync(StateHasChanged);
            // Falls back to an empty string when no "UUID" entry is stored.
            var uuid = PlatformStorage.Get<string>("UUID", string.Empty);

            var loginModel = new LoginQrCodeRequest
            {
                QrCode = qrCode.ToString(),
                ConnectionId = connectionId,
                PlatformDeviceId = uuid
            };
            var request = await LoginWithQrCode!(loginModel);

            if (request.Success)
            {
                NavigationManager.NavigateTo("dashboard");
            }
            else
            {
                _error = request.Error;
            }
        }
        catch (Exception ex)
        {
            _unknownError = true;
            Logger.LogError(ex, "Error in login with qr code");
        }

        // Runs after success, a failed response or an exception alike, so the hub connection is
        // disposed on every path.
        await QrCodeHubService.DisposeAsync();
        _isLoaded = true;
        await InvokeAsync(StateHasChanged);
    }

    private async Task GenerateNewQrCode()
    {
        // Clears the previous attempt's error before a retry.
        _error = new Error();
        _isRefreshing = true;
        try
        {
            if (QrCodeHubService.State == HubConnectionState.Disconnected)
            {
                await QrCodeHubService.InitializeAsync();
            }

            // Checked again because InitializeAsync may leave the connection down. In that case no
            // code is requested.
            if (QrCodeHubService.State == HubConnectionState.Disconnected)
            {
                return;
            }

            var request = await QrCodeHubService.GenerateQrCode();

            if (request.Success)
            {
                _qrCode = request.Data.QrCode;
                _isQrCodeExpired = false;
                // CreatedAt is parsed as text and Ttl is treated as seconds.
                _expireTime = DateTime.Parse(request.Data.CreatedAt).AddSeconds(request.Data.Ttl);
                SetTimer();

                // The login handler is registered only after a code has been issued successfully.
                QrCodeHubService.ConfigureOnQrCodeConnected(ExecuteLogin);
            }
            else
            {
                _isQrCodeExpired = true;
                _error = request.Error;
            }
        }
        catch (Exception ex)
        {
            _unknownError = true;
            Logger.LogError(ex, "Error in qr code login");
        }

        _isRefreshing = false;
    }

    private void SetTimer()
    {
        // A zero due time makes the first expiry check run at once, then once per second.
        _timer = new Timer(TimerElapsed, null, TimeSpan.Zero, TimeSpan.FromSeconds(1));
    }

    private async void TimerElapsed(object? state)
    {
        // Ticks before expiry only refresh the flag. The first expired tick stops the timer and
        // renders the change.
        if (IsQrCodeExpired())
        {
            await InvokeAsync(() =>
            {
                _timer?.Dispose();
                StateHasChanged();
            });
        }
    }

    private bool IsQrCodeExpired()
    {
        // Strict comparison: at exactly the expiry instant the code still counts as valid.
        _isQrCodeExpired = _expireTime < DateTimeService.Now;
        return _isQrCodeExpired;
    }

    private void ReloadPage()
    {
        var uri = NavigationManager.Uri;
        // forceLoad reloads the current address in full, so the component starts over with a new
        // code request.
        NavigationManager.NavigateTo(uri, forceLoad: true);
    }
}
