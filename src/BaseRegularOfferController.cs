/*
 * Base for offer controllers that share one DataHolder. Each subclass names its offer type, tracks
 * its purchase and saves through _dataHolder.
 */
using RegularOffers;

public abstract class BaseRegularOfferController {
    protected readonly DataHolder _dataHolder;

    public abstract RegularOfferType OfferType { get; }

    public abstract void ReportOfferPurchased();

    public abstract bool IsOfferPurchased();

    public BaseRegularOfferController(DataHolder dataHolder) {
        _dataHolder = dataHolder;
    }

    public virtual void UpdateSavedData() {
    }
}
