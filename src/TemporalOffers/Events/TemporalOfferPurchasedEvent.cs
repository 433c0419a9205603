/*
 * A message carrying the type of the purchased temporal offer, set by the constructor.
 */
namespace TemporalOffers.Events
{
    public class TemporalOfferPurchasedEvent
    {
        public TemporalOfferType OfferType;
        
        public TemporalOfferPurchasedEvent(TemporalOfferType offerType)
        {
            OfferType = offerType;
        }
    }
}
