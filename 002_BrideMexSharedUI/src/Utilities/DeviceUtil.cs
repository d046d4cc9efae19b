/*
 * Wraps browser-side JavaScript functions for media devices. It lists audio output devices, looks
 * one up by id, and checks whether any audio or camera devices exist. The two existence checks log
 * interop failures and return false, while the list and lookup methods let exceptions reach the
 * caller.
 */
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrideMex.Account.Domain.Models;

namespace BrideMex.SharedUI.Utilities;

public class DeviceUtil
{
    private IJSRuntime jsRuntime;
    private ILogger<DeviceUtil> logger;

    public DeviceUtil(IJSRuntime jsRuntime, ILogger<DeviceUtil> logger)
    {
        this.jsRuntime = jsRuntime;
        this.logger = logger;
    }

    public async Task<List<MediaDevice>> GetAudioOutputDevicesAsync()
    {
        // A null result from the script becomes an empty list, so callers can enumerate without
        // checking.
        return await jsRuntime.InvokeAsync<List<MediaDevice>>("getAudioOutputDevices") ?? new List<MediaDevice>();
    }

    public async Task<MediaDevice?> GetDeviceById(string deviceId)
    {
        var devices = await jsRuntime.InvokeAsync<List<MediaDevice>>("getAudioOutputDevices");
        // Returns null both for an empty list and when no device has a matching `DeviceId`.
        return devices.Count > 0 ? devices.Find(device => device.DeviceId == deviceId) : null;
    }

    public async Task<bool> CheckAudioDevicesExistence()
    {
        try
        {
            return await jsRuntime.InvokeAsync<bool>("checkAudioDevicesExistence");
        }
        catch (Exception e)
        {
            // Once the failure is logged, the method returns false, which callers cannot tell
            // apart from "no devices found".
            logger.LogError(e, "Couldn't detect any sound devices from the user's system");
        }

        return false;
    }

    public async Task<bool> CheckCameraDevicesExistence()
    {
        try
        {
            return await jsRuntime.InvokeAsync<bool>("checkCameraDevicesExistence");
        }
        catch (Exception e)
        {
            logger.LogError(e, "Couldn't detect any camera devices from the user's system");
        }

        return false;
    }
}
