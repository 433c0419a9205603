/*
 * Binds the NewSeasonOffer window through the shared unusual-offer installer.
 */
namespace Windows.UnusualOffers.NewSeasonOffer
{
    public class NewSeasonOfferWindowInstaller : UnusualOfferWindowInstaller<NewSeasonOfferWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.NewSeasonOffer;
    }
}
