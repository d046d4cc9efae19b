/*
 * Hub contract that requests a login QR code and registers a handler taking a Guid and a string.
 */
using BrideMex.Account.Domain.Models.ApiResponseModels;

namespace BrideMex.Shared.Infrastructure.Services.Hub;

public interface IQrCodeHubService : IHubService
{
    Task<ApiResponseBase<LoginQrCodeResponse>> GenerateQrCode();

    void ConfigureOnQrCodeConnected(Func<Guid, string, Task> action);
}
