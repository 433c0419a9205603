/*
 * Binds the secret offer node from the live model tree, with its interfaces. It also declares the
 * signal used when that offer is purchased.
 */
using Zenject;

namespace Models.Roots.Players.Offers.Classic.SecretOffer
{
    public class SecretOfferInstaller : Installer<SecretOfferInstaller>
    {
        public override void InstallBindings()
        {
            Container
                .BindInterfacesAndSelfTo<SecretOfferModel>()
                .FromMethod(context => Model.Root.Player.Offers.ClassicOffers.SecretOffer)
                .AsSingle();
            
            Container.DeclareSignal<SecretOfferHasBeenPurchased>();
        }
    }
}
