using BrideMex.Account.Application.Services;

namespace BrideMex.Web.FakeInfrastructure.FakeServices;

/// <summary>
/// Stands in for LogRocket outside the Live environment: nothing is sent anywhere.
/// </summary>
public class FakeLogRocketService : ILogRocketService
{
    public Task Initiate() => Task.CompletedTask;

    public Task Identify() => Task.CompletedTask;

    public Task Log(Exception ex) => Task.CompletedTask;

    public Task Logout() => Task.CompletedTask;
}
