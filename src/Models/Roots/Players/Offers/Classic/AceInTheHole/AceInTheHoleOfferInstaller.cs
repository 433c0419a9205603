/*
 * Binds the ace-in-the-hole offer node from the live tree. It also declares the two signals that
 * the model's `Construct` needs injected.
 */
using Zenject;

namespace Models.Roots.Players.Offers.Classic.AceInTheHole
{
    public class AceInTheHoleOfferInstaller : Installer<AceInTheHoleOfferInstaller>
    {
        public override void InstallBindings()
        {
            // `BindInterfacesAndSelfTo` makes the node resolvable through its interfaces too,
            // including `IInjectable`.
            Container
                .BindInterfacesAndSelfTo<AceInTheHoleOfferModel>()
                .FromMethod(context => Model.Root.Player.Offers.ClassicOffers.AceInTheHole)
                .AsSingle();
            
            // Without these declarations, the `Construct` method's signal parameters could not be
            // resolved.
            Container.DeclareSignal<AceInTheHoleOfferHasBeenPurchased>();
            Container.DeclareSignal<AceInTheHoleOfferHasBeenStarted>();
        }
    }
}
