/*
 * The offer configuration root. GetOffer returns the first offer of the given type, or null if
 * there is none.
 */
using System;
using System.Linq;

namespace TemporalOffers
{
    [Serializable]
    public class TemporalOffersData
    {
        public Offers Offers;
        
        public Offer GetOffer(TemporalOfferType offerType)
        {
            return Offers.Collection.FirstOrDefault(o => o.OfferType == offerType);
        }
    }
}
