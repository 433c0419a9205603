/*
 * Starts the AppsFlyer SDK with a dev key and app ID during Zenject initialization. It then
 * reports named events with an empty parameter map.
 */
using Zenject;

public class AppsFlyerController : IInitializable
{
    private const string DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";

    private const string APP_ID = "YOUR_APP_ID";

    public void Initialize()
    {
        AppsFlyer.init(DEV_KEY);
        AppsFlyer.setAppID(APP_ID);
        UnityEngine.Debug.Log("[AppsFlyer] Initialized");
    }

    public void SendEvent(string eventName)
    {
        AppsFlyer.trackRichEvent(eventName, new System.Collections.Generic.Dictionary<string, string>());
        UnityEngine.Debug.Log("[AppsFlyer] Event sended");
    }
}
