/*
 * Fakes the QR-code login hub. GenerateQrCode returns a random Guid string as the code, and
 * registering a connected handler fires that handler at once.
 */
using System.Globalization;
using BrideMex.Account.Domain.Models.ApiResponseModels;
using BrideMex.Shared.Infrastructure.Services.Hub;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices.Hub;

public class FakeQrCodeHubService : FakeHubService, IQrCodeHubService
{
    public async Task<ApiResponseBase<LoginQrCodeResponse>> GenerateQrCode()
    {
        await Task.Delay(1000);

        // CreatedAt is formatted with the invariant culture, so its text does not vary with the
        // machine's locale.
        var result = new ApiResponseBase<LoginQrCodeResponse>()
        {
            Success = true,
            Data = new LoginQrCodeResponse()
            {
                QrCode = Guid.NewGuid().ToString(),
                Ttl = 120,
                CreatedAt = DateTime.Now.ToString(CultureInfo.InvariantCulture)
            }
        };
        return await Task.FromResult(result);
    }

    public void ConfigureOnQrCodeConnected(Func<Guid, string, Task> action)
    {
        // Blocks the calling thread for a second. The handler then runs with a new Guid and an
        // empty string and is not stored.
        Thread.Sleep(1000);
        action(Guid.NewGuid(), string.Empty);
    }
}
