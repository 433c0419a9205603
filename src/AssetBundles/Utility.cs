/*
 * Maps the running player's RuntimePlatform to a short platform name string for asset bundles, and
 * returns null for any platform it does not list.
 */
using UnityEditor;
using UnityEngine;

namespace AssetBundles
{
  public class Utility
  {
    public static string GetPlatformName()
    {
      return GetPlatformForAssetBundles(Application.platform);
    }

    static string GetPlatformForAssetBundles(RuntimePlatform platform)
    {
      switch (platform)
      {
        case RuntimePlatform.Android:
          return "Android";
        case RuntimePlatform.IPhonePlayer:
          return "iOS";
        case RuntimePlatform.WebGLPlayer:
          return "WebGL";
        case RuntimePlatform.OSXWebPlayer:
        case RuntimePlatform.WindowsWebPlayer:
          return "WebPlayer";
        case RuntimePlatform.WindowsPlayer:
          return "Windows";
        case RuntimePlatform.OSXPlayer:
          return "OSX";
      }

      // Editor and every other platform without a case end here, so callers get null, not a name.
      return null;
    }
  }
}
