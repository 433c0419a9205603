/*
 * The saved list of per-offer states. GetOffer returns the first entry of the given type, or null
 * if there is none.
 */
using System.Collections.Generic;
using System.Linq;

namespace TemporalOffers.Prefs
{
    [JsonField(31)]
    public class TemporalOffersData : IPlayerPrefsData
    {
        [JsonField(31)] public List<OfferData> Offers = new List<OfferData>();
        
        /// <summary>
        /// This flag carries no JsonField tag, unlike Offers.
        /// </summary>
        public bool IsAnyOfferPurchasedInThisSession;

        public OfferData GetOffer(TemporalOfferType offerType)
        {
            return Offers.FirstOrDefault(o => o.OfferType == offerType);
        }
    }
}
