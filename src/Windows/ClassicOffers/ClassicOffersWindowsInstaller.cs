/*
 * Installs the six offer-window installers into one container, each registering its own window and
 * prefab binding. A new offer window needs its installer call added here to be registered.
 */
using Windows.ClassicOffers.AceInTheHole;
using Windows.ClassicOffers.Adventure;
using Windows.ClassicOffers.Fairytale;
using Windows.ClassicOffers.FirstTreasure;
using Windows.ClassicOffers.NewTreasure;
using Windows.ClassicOffers.SecretOffer;
using Zenject;

namespace Windows.ClassicOffers
{
    public class ClassicOffersWindowsInstaller : Installer<ClassicOffersWindowsInstaller>
    {
        public override void InstallBindings()
        {
            FirstTreasureWindowInstaller.Install(Container);
            NewTreasureWindowInstaller.Install(Container);
            SecretOfferWindowInstaller.Install(Container);
            FairytaleWindowInstaller.Install(Container);
            AdventureWindowInstaller.Install(Container);
            AceInTheHoleWindowInstaller.Install(Container);
        }
    }
}
