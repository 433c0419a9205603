/*
 * Registers one shared UnusualOffersManager under its interfaces and its own type, and declares
 * the offer-purchased signal.
 */
using UnusualOffers.Signals;
using Zenject;

namespace UnusualOffers
{
    public class UnusualOffersInstaller : Installer<UnusualOffersInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<UnusualOffersManager>().AsSingle();
            
            Container.DeclareSignal<UnusualOfferHasBeenPurchased>();
        }
    }
}
