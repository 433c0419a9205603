/*
 * Central access point for all offer controllers, which arrive as a list through the constructor
 * and are found by their OfferType. Initialize subscribes the purchase, pause and resume handlers.
 * On the first run only, it copies purchase flags and the last fairytale variant from the older
 * actions store into the offers data. It then sets a flag and saves, so the copy is not repeated.
 */
using System;
using System.Collections.Generic;
using Mitaro.TreasureHunters.PopupWindows;
using System.Linq;
using Mitaro.TreasureHunters.RegularOffers.Fairytale;
using Mitaro.TreasureHunters.RegularOffers.EventHandlers;
using Zenject;
using Enumerable = System.Linq.Enumerable;

namespace Mitaro.TreasureHunters.RegularOffers
{
	public class RegularOffersController : IRegularOffersController, IInitializable
	{
		private readonly DataHolder _dataHolder;

		private readonly List<BaseRegularOfferController> _offers = new List<BaseRegularOfferController>();

		public RegularOffersController(DataHolder dataHolder, List<BaseRegularOfferController> offers)
		{
			_dataHolder = dataHolder;
			_offers = offers;
		}

		public void Initialize()
		{
			EventSubscriptions.Add<ReportRegularOfferPurchased>();
			EventSubscriptions.Add<OnApplicationPausedEventHandler>();
			EventSubscriptions.Add<OnApplicationUnpausedEventHandler>();
			if (!_dataHolder.Data.IsDataTransferredFromActions)
			{
				var actionsData = PlayerPrefsSaver.ReadActionsData();
				_dataHolder.Data.OffersData[RegularOfferType.Novice].IsPurchased = actionsData.IsNoviceOfferPuchased;
				_dataHolder.Data.OffersData[RegularOfferType.Adventure].IsPurchased = actionsData.IsAdventureOfferPurchased;
				// The Fairytale entry is then cast to FairytaleOfferData to copy the variant,
				// which relies on Data storing that type under this key.
				_dataHolder.Data.OffersData[RegularOfferType.Fairytale].IsPurchased = actionsData.IsFairytaleOfferPurchased;
				(_dataHolder.Data.OffersData[RegularOfferType.Fairytale] as FairytaleOfferData).LastOpenedType = actionsData.LastOpenedFairytaleOfferType;
				_dataHolder.Data.IsDataTransferredFromActions = true;
				_dataHolder.WriteData();
			}
		}

		public Action OnSavedDataUpdated{get;set;}

		public void ReportOfferPurchased(RegularOfferType offerType) {
			GetOffer(offerType).ReportOfferPurchased();
		}

		public bool IsOfferPurchased(RegularOfferType offerType) {
			return GetOffer(offerType).IsOfferPurchased();
		}

		/// <summary>
		/// Returns null when no controller has that OfferType or when the match is not of type T;
		/// the handlers use the result without checking.
		/// </summary>
		public T GetOfferController<T>(RegularOfferType offerType) where T : BaseRegularOfferController
		{
			return GetOffer(offerType) as T;
		}

		public void UpdateSavedData()
		{
			// Every controller's hook runs before OnSavedDataUpdated is invoked, so listeners are
			// called after all hooks have finished.
			_offers.ForEach(c => c.UpdateSavedData());
			if (OnSavedDataUpdated != null)
			{
				OnSavedDataUpdated();
			}
		}

		private BaseRegularOfferController GetOffer(RegularOfferType offerType)
		{
			// If two controllers report the same OfferType, the first in the list wins; the result
			// is null if none matches.
			return _offers.FirstOrDefault(c => c.OfferType == offerType);
		}
	}
}
