/*
 * Season offers: try to open an offer window for a call reason, read the after-level show
 * conditions and the time left on a periodic offer, and save purchases.
 */
using System;

public interface ISeasonOffersController
{
	Action OnSavedDataUpdated
	{
		get;
		set;
	}

	bool TryOpenSeasonOfferWindow(PopupWindowCallReason callReason, Action callback = null);

	SeasonOffersController.AfterLevelShowConditions GetAfterLevelShowConditions();

	TimeSpan GetTimeUntilEndForPeriodicOffer(SeasonOfferType offerType);

	void WriteSeasonOfferPurchased(PurchaseData data);

	bool IsOfferAvailable(SeasonOfferType offerType);

	void UpdateSavedOffersData();
}
