/*
 * Exposes the classic offers container and its offer nodes from the live model tree. Each is bound
 * with `BindInterfacesAndSelfTo`, so the node's `IInjectable` interface, and any others it
 * implements, resolve to the object that is saved. Secret and ace-in-the-hole offers come from
 * their own installers, which also declare their signals. `FromMethod` reads `Model.Root` at first
 * resolve, so the tree must be loaded before then.
 */
using Models.Roots.Players.Offers.Classic.AceInTheHole;
using Models.Roots.Players.Offers.Classic.Adventure;
using Models.Roots.Players.Offers.Classic.Fairytale;
using Models.Roots.Players.Offers.Classic.FirstTreasure;
using Models.Roots.Players.Offers.Classic.NewTreasure;
using Models.Roots.Players.Offers.Classic.SecretOffer;
using Zenject;

namespace Models.Roots.Players.Offers.Classic
{
    public class ClassicOffersModelInstaller : Installer<ClassicOffersModelInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<ClassicOffersModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Offers.ClassicOffers)
                .AsSingle();
            
            // Binding via the live field means injection fills in the saved instance, not a new
            // copy.
            Container
                .BindInterfacesAndSelfTo<AdventureOfferModel>()
                .FromMethod(context => Model.Root.Player.Offers.ClassicOffers.Adventure)
                .AsSingle();
            
            Container
                .BindInterfacesAndSelfTo<FairytaleOfferModel>()
                .FromMethod(context => Model.Root.Player.Offers.ClassicOffers.Fairytale)
                .AsSingle();
            
            Container
                .BindInterfacesAndSelfTo<FirstTreasureOfferModel>()
                .FromMethod(context => Model.Root.Player.Offers.ClassicOffers.FirstTreasure)
                .AsSingle();
            
            Container
                .BindInterfacesAndSelfTo<NewTreasureOfferModel>()
                .FromMethod(context => Model.Root.Player.Offers.ClassicOffers.NewTreasure)
                .AsSingle();
            
            // These installers add bindings for the remaining two offers together with their
            // signals.
            Container.Install<SecretOfferInstaller>();
            Container.Install<AceInTheHoleOfferInstaller>();
        }
    }
}
