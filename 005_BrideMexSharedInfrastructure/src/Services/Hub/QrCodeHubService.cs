/*
 * SignalR client for the QR code login hub. It opens the "qr-code-login" connection, asks the
 * server to generate a code for the configured application, and passes QrCodeConnected pushes to a
 * callback the caller supplies.
 */
using Microsoft.AspNetCore.SignalR.Client;
using BrideMex.Account.Application.Common.Options;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.Infrastructure.Extensions;

namespace BrideMex.Shared.Infrastructure.Services.Hub;

public  class QrCodeHubService : HubServiceBase, IQrCodeHubService
{
    private readonly ApplicationOptions _applicationOptions;

    public QrCodeHubService(IHubConnectionFactory hubConnectionFactory, ApplicationOptions applicationOptions) : base(
        hubConnectionFactory)
    {
        _applicationOptions = applicationOptions;
    }

    public async Task<ApiResponseBase<LoginQrCodeResponse>> GenerateQrCode()
    {
        // The application option is mapped to the backend enum and sent as its int value.
        return await HubConnection.InvokeAsync<ApiResponseBase<LoginQrCodeResponse>>("GenerateQrCode",
            (int)_applicationOptions.Application.MapToBackendEnum());
    }

    public void ConfigureOnQrCodeConnected(Func<Guid, string, Task> action)
    {
        // Removing the handler first keeps only one, so configuring again replaces the previous
        // callback.
        HubConnection.Remove("QrCodeConnected");
        HubConnection.On("QrCodeConnected", async (Guid qrCode, string connectionId) => { await action(qrCode, connectionId); });
    }

    public override ValueTask CreateConnectionAsync()
    {
        CreateConnection("qr-code-login");
        return ValueTask.CompletedTask;
    }
}
