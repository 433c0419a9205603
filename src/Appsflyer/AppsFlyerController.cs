/*
 * When Zenject initializes it, sets up AppsFlyer with DEV_KEY and then APP_ID. It sends named rich
 * events with an empty parameter dictionary and logs each step under LogContext.AppsFlyer.
 */
using Zenject;
using System.Collections.Generic;

namespace Appsflyer
{
    public class AppsFlyerController : IInitializable
    {
        private const string DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
        private const string APP_ID = "YOUR_APP_ID";

        public void Initialize()
        {
            AppsFlyer.init(DEV_KEY);
            AppsFlyer.setAppID(APP_ID);
            Log.Info("Initialized", LogContext.AppsFlyer);
        }

        public void SendEvent(string eventName)
        {
            AppsFlyer.trackRichEvent(eventName, new Dictionary<string, string>());
            Log.Info("Event " + eventName + " sended", LogContext.AppsFlyer);
        }
    }
}
