// The game's own bridge to the device ids (no file of the project held it), written from its callers
// (Device, MailMessage, HelpWindow, HelpGroup). On a phone it reads the Android id and the IDFV/GAID from the native
// side; no native side runs here, so both are this machine's SystemInfo.deviceUniqueIdentifier.
using System;
using UnityEngine;

/// <summary>
/// The scene object that hands out the device ids.
/// </summary>
public class DeviceIdBridge : MonoBehaviour
{
    public void Initialize()
    {
    }

    public string GetAndroidID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// The advertising/vendor id arrives through the callback.
    /// </summary>
    public void Getidfv_gadid(Action<string> callback)
    {
        callback(SystemInfo.deviceUniqueIdentifier);
    }
}
