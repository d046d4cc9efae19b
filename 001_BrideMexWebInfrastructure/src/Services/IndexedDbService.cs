/*
 * Wraps browser JavaScript functions under indexedDBInterop that open a database, add an object to
 * a store and read every object in a store. Reads are deserialized as contact DTOs.
 */
using Microsoft.JSInterop;
using BrideMex.Account.Application.Dto.Contacts;

namespace BrideMex.Web.Infrastructure.Services;

public class IndexedDbService
{
    private IJSRuntime _jsRuntime;

    public IndexedDbService(IJSRuntime jsRuntime)
    {
        _jsRuntime = jsRuntime;
    }

    public async Task OpenDatabase(string dbName, int version, Func<Task> upgradeCallback)
    {
        // The upgrade callback is wrapped in an invokable object and passed by reference, which
        // lets the script call back into .NET while the database is being opened.
        await _jsRuntime.InvokeVoidAsync("indexedDBInterop.openDatabase", dbName, version, DotNetObjectReference.Create(new UpgradeCallbackInvoker(upgradeCallback)));
    }

    public async Task AddObjectToStore(string dbName, string storeName, object data)
    {
        await _jsRuntime.InvokeVoidAsync("indexedDBInterop.addObjectToStore", dbName, storeName, data);
    }

    public async Task<List<GetUserContactsResultDto>> GetAllObjectsFromStore(string dbName, string storeName)
    {
        return await _jsRuntime.InvokeAsync<List<GetUserContactsResultDto>>("indexedDBInterop.getAllObjectsFromStore", dbName, storeName);
    }

    /// <summary>
    /// Holds the delegate so that script can run it by invoking the method named "Invoke", the only
    /// [JSInvokable] member.
    /// </summary>
    private sealed class UpgradeCallbackInvoker
    {
        private readonly Func<Task> _callback;

        public UpgradeCallbackInvoker(Func<Task> callback)
        {
            _callback = callback;
        }

        [JSInvokable]
        public Task Invoke() => _callback();
    }
}
