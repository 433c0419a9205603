/*
 * Declares regular-offer tracking: report and query purchases for each offer type, fetch a typed
 * controller constrained to BaseRegularOfferController, and refresh saved data, with a settable
 * callback when it changes.
 */
using System;
using RegularOffers.AceInTheHole;
using RegularOffers.Fairytale;

namespace RegularOffers
{
	public interface IRegularOffersController
	{
		Action        OnSavedDataUpdated    { get; set; }

		void          ReportOfferPurchased  ( RegularOfferType offerType );
		bool          IsOfferPurchased      ( RegularOfferType offerType );

		T GetOfferController<T>             ( RegularOfferType offerType ) where T : BaseRegularOfferController;

		void          UpdateSavedData       ();
	}

	public enum RegularOfferType
	{
		Novice,
		Adventure,
		Fairytale,
		AceInTheHole
	}
}
