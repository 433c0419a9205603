/*
 * Tracks whether the Adventure offer was bought. ReportOfferPurchased sets the flag in the shared
 * offers data and saves it, and IsOfferPurchased reads it back.
 */
using RegularOffers;

public class AdventureOfferController : BaseRegularOfferController {
    private readonly BaseOfferData _data;

    public AdventureOfferController(DataHolder dataHolder) : base(dataHolder) {
        _data = _dataHolder.Data.OffersData[RegularOfferType.Adventure];
    }

    public override RegularOfferType OfferType {
        get { return RegularOfferType.Adventure; }
    }

    public override void ReportOfferPurchased() {
        _data.IsPurchased = true;
        _dataHolder.WriteData();
    }

    public override bool IsOfferPurchased() {
        return _data.IsPurchased;
    }
}
