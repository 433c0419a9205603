/*
 * Exposes device identifiers and the Android SDK level as static values. Initialize, run by
 * Zenject as an IInitializable, starts the bridge, stores the Android ID at once and asks for a
 * second id through a callback, so DeviceId stays null until that callback runs.
 */
using System;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters
{
  public class Device : IInitializable
  {
    readonly DeviceIdBridge _idBridge;

    public static string AndroidId;
    public static string DeviceId;

    static string _osVersion = string.Empty;

    public static string OSVersion
    {
      get
      {
        // A failed lookup leaves the cache empty, so every later read retries the Java call.
        if(string.IsNullOrEmpty(_osVersion))
        {
          try
          {
            using(var version = new AndroidJavaClass ("android.os.Build$VERSION"))
            {
              _osVersion = version.GetStatic<int>("SDK_INT").ToString();
            }
          }
          catch(Exception)
          {
          }
        }

        return _osVersion;
      }
    }

    public Device(DeviceIdBridge idBridge)
    {
      _idBridge = idBridge;
    }

    public void Initialize()
    {
      _idBridge.Initialize();
      AndroidId = _idBridge.GetAndroidID();

      _idBridge.Getidfv_gadid(OnDeviceIdToken);
    }

    void OnDeviceIdToken(string id)
    {
      DeviceId = id;
    }
  }
}
