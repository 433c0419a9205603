/*
 * Registers the ad manager under its interfaces, and the analytics sender both as its own type and
 * under its interfaces, all as single instances.
 */
using Analytics_Legacy;
using Zenject;

namespace Ads_Legacy
{
    public class AdsInstaller : Installer<AdsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<AdMobManager>().AsSingle();

            Container.Bind<AdsAnalyticsSender>().ToSelf().AsSingle();
            Container.BindInterfacesTo<AdsAnalyticsSender>().AsSingle();
        }
    }
}
