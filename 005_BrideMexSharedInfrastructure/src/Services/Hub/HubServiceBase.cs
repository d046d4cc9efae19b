/*
 * Base class for SignalR client services. A subclass's CreateConnectionAsync calls
 * CreateConnection, which builds one HubConnection through the injected factory. InitializeAsync
 * starts that connection and retries a limited number of times, and DisposeAsync stops the
 * connection and drops it. The connection is stored once and reused, so subclasses may register
 * handlers and invoke hub methods through HubConnection only after InitializeAsync has created it.
 */
using Microsoft.AspNetCore.SignalR.Client;

namespace BrideMex.Shared.Infrastructure.Services.Hub;

public  abstract  class HubServiceBase : IHubService, IAsyncDisposable
{
    private IHubConnectionFactory _hubConnectionFactory;
    private HubConnection? _hubConnection;
    private bool _isDisposed;

    public HubConnectionState State => _hubConnection?.State ?? HubConnectionState.Disconnected;
    public abstract ValueTask CreateConnectionAsync();

    protected HubServiceBase(IHubConnectionFactory hubConnectionFactory)
    {
        _hubConnectionFactory = hubConnectionFactory;
    }

    /// <summary>
    /// Throws until CreateConnection has run, and throws again after DisposeAsync clears the
    /// connection.
    /// </summary>
    protected HubConnection HubConnection => _hubConnection ?? throw new NullReferenceException("HubConnection is null");

    public async Task InitializeAsync()
    {
        _isDisposed = false;
        await CreateConnectionAsync();
        // Makes up to three start attempts and waits 5 s after each failure, so three failures
        // take about 15 s. After that the method returns without throwing, and State is left not
        // Connected.
        var retryCount = 0;

        do
        {
            try
            {
                await HubConnection.StartAsync();
                if (IsConnected())
                {
                    break;
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine("There was an error opening the hub connection: {0}", exception.GetBaseException());
            }

            await Task.Delay(5000);
            retryCount++;
        } while (!IsConnected() && retryCount < 3);
    }

    public async ValueTask DisposeAsync()
    {
        if (!_isDisposed)
        {
            if (_hubConnection != null)
            {
                await _hubConnection.StopAsync().ConfigureAwait(false);
                _hubConnection = null;
            }

            _isDisposed = true;
            Console.WriteLine("Hub Closed");
        }
    }

    protected void CreateConnection(string hubName, string baseAddress = "")
    {
        if (_hubConnection == null)
        {
            _hubConnection = _hubConnectionFactory.Create(hubName, baseAddress);
        }
    }

    private bool IsConnected()
    {
        return HubConnection.State == HubConnectionState.Connected;
    }
}
