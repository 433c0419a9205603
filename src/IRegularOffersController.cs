/*
 * Regular offers: report and query purchases per offer type, look up a typed controller, and hold
 * a settable callback for saved-data updates.
 */
using System;

public interface IRegularOffersController
{
	Action OnSavedDataUpdated
	{
		get;
		set;
	}

	void ReportOfferPurchased(RegularOfferType offerType);

	bool IsOfferPurchased(RegularOfferType offerType);

	T GetOfferController<T>(RegularOfferType offerType) where T : BaseRegularOfferController;

	void UpdateSavedData();
}
