/*
 * Forwards the purchase data of each successful item purchase to WriteOfferPurchased on the
 * temporal offers controller, without filtering by item here.
 */
using Payment.Events;

namespace TemporalOffers.EventHandlers
{
    public class WriteSeasonOfferPurchased : IEventHandler<ItemPurchaseSucceded>
    {
        private readonly ITemporalOffersController _temporalOffersController;

        public WriteSeasonOfferPurchased(ITemporalOffersController temporalOffersController)
        {
            _temporalOffersController = temporalOffersController;
        }

        public void Handle(ItemPurchaseSucceded eventMessage)
        {
            _temporalOffersController.WriteOfferPurchased(eventMessage.PurchaseData);
        }
    }
}
