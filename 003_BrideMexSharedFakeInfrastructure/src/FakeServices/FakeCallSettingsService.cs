/*
 * Keeps no speaker setting: reading always gives "default", and setting completes at once without
 * storing the id.
 */
using BrideMex.Account.Application.Services;

namespace BrideMex.Shared.FakeInfrastructure.FakeServices
{
    public class FakeCallSettingsService : ICallSettingsService
    {
        public async ValueTask<string> GetSpeakerDeviceAsync()
        {
            return await Task.FromResult("default");
        }

        public Task SetSpeakerDeviceAsync(string speakerDeviceId)
        {
            return Task.CompletedTask;
        }
    }
}
