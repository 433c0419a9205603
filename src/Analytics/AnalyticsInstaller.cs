/*
 * Registers the analytics sender and the mobile event tracker adapter as single shared instances
 * in the Zenject container.
 */
using Zenject;

namespace Analytics
{
    public class AnalyticsInstaller : Installer<AnalyticsInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<IAnalyticsSender>().To<AnalyticsSender>().AsSingle();
            Container.Bind<INativePluginAdapter>().To<MobileEventTrackerAdapter>().AsSingle();
        }
    }
}
