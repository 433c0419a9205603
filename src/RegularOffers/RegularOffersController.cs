/*
 * Holds the per-offer controllers and routes each query by RegularOfferType to the first
 * controller whose OfferType matches. Initialize registers three event handlers. Once per save, it
 * also copies the purchase flags and the last opened fairytale offer type from the older
 * PlayerPrefs actions data into the offers data, marks the transfer done and writes the save.
 */
using System.Collections.Generic;
using System.Linq;
using Zenject;

namespace RegularOffers
{
    public class RegularOffersController : IRegularOffersController, IInitializable
    {
        public System.Action OnSavedDataUpdated { get; set; }

        private readonly DataHolder _dataHolder;
        private readonly List<BaseRegularOfferController> _offers = new List<BaseRegularOfferController>();

        /// <summary>
        /// Zenject supplies the offer controllers list, which replaces the empty list the field
        /// starts with.
        /// </summary>
        public RegularOffersController(DataHolder dataHolder, List<BaseRegularOfferController> offers)
        {
            _dataHolder = dataHolder;
            _offers = offers;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.ReportRegularOfferPurchased>();
            EventSubscriptions.Add<EventHandlers.OnApplicationPausedEventHandler>();
            EventSubscriptions.Add<EventHandlers.OnApplicationUnpausedEventHandler>();

	        // The flag is written together with the copied values, so this transfer repeats only
	        // until the first WriteData succeeds.
	        if (!_dataHolder.Data.IsDataTransferredFromActions)
	        {
		        var actionsData = PlayerPrefsSaver.ReadActionsData();

				_dataHolder.Data.OffersData[RegularOfferType.Novice].IsPurchased = actionsData.IsNoviceOfferPuchased;
		        _dataHolder.Data.OffersData[RegularOfferType.Adventure].IsPurchased = actionsData.IsAdventureOfferPurchased;
		        _dataHolder.Data.OffersData[RegularOfferType.Fairytale].IsPurchased = actionsData.IsFairytaleOfferPurchased;

		        (_dataHolder.Data.OffersData[RegularOfferType.Fairytale] as Fairytale.FairytaleOfferData).LastOpenedType = actionsData.LastOpenedFairytaleOfferType;
		        _dataHolder.Data.IsDataTransferredFromActions = true;

		        _dataHolder.WriteData();
	        }
        }
        
        public void ReportOfferPurchased(RegularOfferType offerType)
        {
            GetOffer(offerType).ReportOfferPurchased();
        }

        public bool IsOfferPurchased(RegularOfferType offerType)
        {
            return GetOffer(offerType).IsOfferPurchased();
        }

        /// <summary>
        /// Returns null both when no offer matches and when the match is not of type T, because of
        /// the as cast.
        /// </summary>
        public T GetOfferController<T>(RegularOfferType offerType) where T : BaseRegularOfferController
        {
            return GetOffer(offerType) as T;
        }

        /// <summary>
        /// Each offer controller refreshes its own saved data first, so listeners of
        /// OnSavedDataUpdated see the updated state.
        /// </summary>
        public void UpdateSavedData()
        {
            _offers.ForEach(c => c.UpdateSavedData());

            if (OnSavedDataUpdated != null)
            {
                OnSavedDataUpdated();
            }
        }

        /// <summary>
        /// FirstOrDefault yields null when no controller has this type; if several match, the
        /// earliest in the list wins.
        /// </summary>
        private BaseRegularOfferController GetOffer(RegularOfferType offerType)
        {
            return _offers.FirstOrDefault(c => c.OfferType == offerType);
        }
    }
}
