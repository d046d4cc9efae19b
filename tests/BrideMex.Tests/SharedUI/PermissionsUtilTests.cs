/*
 * Checks that the camera and microphone permission checks return exactly what their JS functions
 * return. A JS failure is expected to reach the caller as a JSException and not be turned into
 * false.
 */
using Bunit;
using BrideMex.SharedUI.Utilities;
using Microsoft.JSInterop;

namespace BrideMex.Tests.SharedUI;

public class PermissionsUtilTests
{
    [Fact]
    public async Task Permissions_AreTheScriptsAnswers()
    {
        var js = new BunitJSInterop();
        js.Setup<bool>("microphoneAccess.requestPermission").SetResult(true);
        js.Setup<bool>("cameraAccess.requestPermission").SetResult(false);
        var permissions = new PermissionsUtil(js.JSRuntime);

        Assert.Equal((true, false), (await permissions.IsMicrophonePermissionGranted(), await permissions.IsCameraPermissionGranted()));
    }

    [Fact]
    public async Task Permissions_PassAScriptFailureOn()
    {
        var js = new BunitJSInterop();
        js.Setup<bool>("cameraAccess.requestPermission").SetException(new JSException("NotAllowedError"));

        await Assert.ThrowsAsync<JSException>(() => new PermissionsUtil(js.JSRuntime).IsCameraPermissionGranted());
    }
}
