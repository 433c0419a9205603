/*
 * A serializable wrapper around the list of offer configurations, which starts empty.
 */
using System.Collections.Generic;

namespace TemporalOffers
{
    [System.Serializable]
    public class Offers
    {
        public List<Offer> Collection = new List<Offer>();
    }
}
