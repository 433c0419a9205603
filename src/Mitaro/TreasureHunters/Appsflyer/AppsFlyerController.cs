/*
 * Starts AppsFlyer with the development key and app id at initialization, and sends named events
 * with an empty parameter set. The installer registers an execution priority of -100 for the
 * controller. It binds the controller both by its interfaces and as its concrete type, so it can
 * be injected directly to call SendEvent.
 */
using System.Collections.Generic;
using Zenject;

namespace Mitaro.TreasureHunters.Appsflyer
{
    public class AppsFlyerController : IInitializable
    {
        private const string DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
        private const string APP_ID  = "YOUR_APPSFLYER_APP_ID";

        public void Initialize()
        {
            AppsFlyer.init(DEV_KEY);
            AppsFlyer.setAppID (APP_ID);
            Log.Info("Initialized", LogContext.AppsFlyer);
        }

        public void SendEvent(string eventName)
        {
            AppsFlyer.trackRichEvent(eventName, new Dictionary<string, string>());
            Log.Info($"Event {eventName} sended", LogContext.AppsFlyer);
        }
    }
    
    public class AppsFlyerInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            ExecutionOrderInstaller.BindPriority<AppsFlyerController>(Container, -100);
            Container.BindAllInterfacesToSingle<AppsFlyerController>();
            Container.Bind<AppsFlyerController>().ToSingle();
        }
    }
}
