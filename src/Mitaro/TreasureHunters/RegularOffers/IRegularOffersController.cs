/*
 * Tracks the purchase state of each RegularOfferType and returns typed per-offer controllers, with
 * T limited to BaseRegularOfferController. Saved-data updates are signalled through a settable
 * callback.
 */
using System;

namespace Mitaro.TreasureHunters.RegularOffers {
	public interface IRegularOffersController {
		Action OnSavedDataUpdated { get; set; }

		void ReportOfferPurchased (RegularOfferType offerType);
		bool IsOfferPurchased (RegularOfferType offerType);
		T GetOfferController<T> (RegularOfferType offerType) where T : BaseRegularOfferController;
		void UpdateSavedData ();
	}

	public enum RegularOfferType {
		Novice, Adventure, Fairytale, AceInTheHole
	}
}
