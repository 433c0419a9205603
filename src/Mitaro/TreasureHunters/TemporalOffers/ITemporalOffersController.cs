/*
 * Shows temporal offers at a PopupWindowShowPlace with an optional callback, and returns the
 * remaining time and availability per offer type. It also starts offers, records purchases,
 * refreshes stored data and signals saved-data changes through a settable callback.
 */
using System;
using Mitaro.TreasureHunters.Windows.RegularOffers;

namespace Mitaro.TreasureHunters.TemporalOffers
{
    public interface ITemporalOffersController {
        Action OnSavedDataUpdated { get; set; }

        bool TryShowOffers(PopupWindowShowPlace callReason, Action callback = null);
        TimeSpan GetTimeUntilEnd (TemporalOfferType offerType);
        void WriteOfferPurchased(PurchaseData data);
        bool IsOfferAvailable (TemporalOfferType offerType);
        void UpdatePrefsData();
        void StartOffer(TemporalOfferType offerType);
    }

	public enum TemporalOfferType {
		VelvetSeason, ValentinesDay, NewSeasonOffer, EasterSpecial
	}
}
