/*
 * Declares time-limited offers: try to show them for a popup show place with an optional callback,
 * read the remaining time for each offer type as a TimeSpan, record purchases, check availability,
 * start an offer and refresh saved preferences.
 */
using System;

namespace TemporalOffers
{
	public interface ITemporalOffersController
	{
		Action      OnSavedDataUpdated  { get; set; }

		bool	    TryShowOffers       (Windows.RegularOffers.PopupWindowShowPlace callReason,
		                                Action callback = null);

		TimeSpan    GetTimeUntilEnd     (TemporalOfferType offerType);

		void        WriteOfferPurchased (PurchaseData data);

		bool        IsOfferAvailable    (TemporalOfferType offerType);

		void        UpdatePrefsData     ();

		void		StartOffer			(TemporalOfferType offerType);
	}

	public enum AutomaticStartType
	{
		Now,
		SpecificDate,
		SpecificTimeAfterLastStart
	}

	public enum TemporalOfferType
	{
		VelvetSeason,
		ValentinesDay,
		NewSeasonOffer,
		EasterSpecial,
		IndependenceDay
	}
}
