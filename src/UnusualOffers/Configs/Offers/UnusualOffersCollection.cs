/*
 * Serializable list of offer definitions with lookup by offer id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnusualOffers.Configs.Offers
{
	[Serializable]
	public class UnusualOffersCollection
	{
		public List<UnusualOffer> Offers = new List<UnusualOffer>();

		public UnusualOffer GetOffer(UnusualOfferId offerId)
		{
			// Returns the first entry with a matching id, or null when none matches.
			return Offers.FirstOrDefault(o => o.OfferId == offerId);
		}
	}
}
