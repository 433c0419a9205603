/*
 * Routes regular-offer calls by offer type to the first injected per-offer controller whose
 * OfferType matches. Initialize runs a one-time migration: it copies purchase flags and the last
 * opened fairytale type from the actions data in PlayerPrefs into the shared DataHolder, then sets
 * a flag and writes the data. UpdateSavedData has every offer controller refresh its saved data
 * and then raises OnSavedDataUpdated.
 */
using System.Collections.Generic;
using System.Linq;
using RegularOffers;
using Zenject;

public class RegularOffersController : IRegularOffersController, IInitializable
{
    private readonly DataHolder _dataHolder;
    /// <summary>
    /// This initializer is replaced by the constructor, which keeps the injected list itself.
    /// </summary>
    private readonly List<BaseRegularOfferController> _offers = new List<BaseRegularOfferController>();

    public RegularOffersController(DataHolder dataHolder, List<BaseRegularOfferController> offers)
    {
        _dataHolder = dataHolder;
        _offers = offers;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.ReportRegularOfferPurchased>();

        // Once the flag is set and written, this copy is skipped on every later start.
        if (!_dataHolder.Data.IsDataTransferredFromActions)
        {
            var data = PlayerPrefsSaver.ReadActionsData();
            _dataHolder.Data.OffersData[RegularOfferType.Novice].IsPurchased = data.IsNoviceOfferPuchased;
            _dataHolder.Data.OffersData[RegularOfferType.Adventure].IsPurchased = data.IsAdventureOfferPurchased;
            // The Fairytale entry must be a FairytaleOfferData, otherwise the cast on the next
            // line yields null and the assignment throws.
            _dataHolder.Data.OffersData[RegularOfferType.Fairytale].IsPurchased = data.IsFairytaleOfferPurchased;
            (_dataHolder.Data.OffersData[RegularOfferType.Fairytale] as FairytaleOfferData).LastOpenedType = data.LastOpenedFairytaleOfferType;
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
    /// Returns null when no controller has the type or when the match is not a T.
    /// </summary>
    public T GetOfferController<T>(RegularOfferType offerType) where T : BaseRegularOfferController
    {
        return GetOffer(offerType) as T;
    }

    public void UpdateSavedData()
    {
        _offers.ForEach(c => c.UpdateSavedData());

        // Listeners run only after every controller has updated.
        if (OnSavedDataUpdated != null)
            OnSavedDataUpdated();
    }

    private BaseRegularOfferController GetOffer(RegularOfferType offerType)
    {
        // Yields null for a type with no controller, so ReportOfferPurchased and IsOfferPurchased
        // then throw a NullReferenceException.
        return _offers.FirstOrDefault(c => c.OfferType == offerType);
    }

    public System.Action OnSavedDataUpdated { get; set; }
}
