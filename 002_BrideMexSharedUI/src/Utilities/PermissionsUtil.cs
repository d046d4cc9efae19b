/*
 * Calls browser JavaScript to request microphone or camera permission and returns the boolean the
 * script yields; interop exceptions are not caught here.
 */
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace BrideMex.SharedUI.Utilities;

public class PermissionsUtil
{
    private IJSRuntime jsRuntime;

    public PermissionsUtil(IJSRuntime jsRuntime)
    {
        this.jsRuntime = jsRuntime;
    }

    public async Task<bool> IsMicrophonePermissionGranted()
    {
        return await jsRuntime.InvokeAsync<bool>("microphoneAccess.requestPermission");
    }

    public async Task<bool> IsCameraPermissionGranted()
    {
        return await jsRuntime.InvokeAsync<bool>("cameraAccess.requestPermission");
    }
}
