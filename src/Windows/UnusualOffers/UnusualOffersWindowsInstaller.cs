/*
 * Installs the unusual-offer window installers; the new-season offer is the only one listed.
 */
using Windows.UnusualOffers.NewSeasonOffer;
using Zenject;

namespace Windows.UnusualOffers
{
    public class UnusualOffersWindowsInstaller : Installer<UnusualOffersWindowsInstaller>
    {
        public override void InstallBindings()
        {
            NewSeasonOfferWindowInstaller.Install(Container);
        }
    }
}
