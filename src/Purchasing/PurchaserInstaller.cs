/*
 * Chooses the purchaser for the current platform and declares the four purchase signals that
 * purchasers inject. Mobile gets UnityIAPPurchaser and Gameroom gets FacebookIAPPurchaser. Any
 * other platform binds no IPurchaser.
 */
using Configs;
using Purchasing.Facebook;
using Purchasing.Signals;
using Purchasing.Unity;
using Utils.Extensions;
using Zenject;

namespace Purchasing
{
    public class PurchaserInstaller : Installer<PurchaserInstaller>
    {
        public override void InstallBindings()
        {
            if (Configs.Config.Platform.IsMobile())
            {
                // BindInterfacesTo also binds IInitializable, so Zenject calls
                // Purchaser.Initialize.
                Container.BindInterfacesTo<UnityIAPPurchaser>().AsSingle();
            }
            else if (Configs.Config.Platform == Configs.Platform.Gameroom)
            {
                Container.BindInterfacesTo<FacebookIAPPurchaser>().AsSingle();
            }

            Container.DeclareSignal<PurchaseHasBeenCompleted>();
            Container.DeclareSignal<PurchaseHasBeenFailed>();
            Container.DeclareSignal<StoreHasBeenInitialized>();
            Container.DeclareSignal<PurchaseHasBeenStarted>();
        }
    }
}
