/*
 * Tracks whether the Fairytale offer was bought and which Fairytale type was last opened, both
 * kept in its FairytaleOfferData entry. Every change is saved through WriteData.
 */
using RegularOffers;

public class FairytaleOfferController : BaseRegularOfferController {
    private readonly FairytaleOfferData _data;

    public FairytaleOfferController(DataHolder dataHolder) : base(dataHolder) {
        // The as cast gives null if the stored entry is a different type.
        _data = _dataHolder.Data.OffersData[RegularOfferType.Fairytale] as FairytaleOfferData;
    }

    public override RegularOfferType OfferType {
        get { return RegularOfferType.Fairytale; }
    }

    public override void ReportOfferPurchased() {
        _data.IsPurchased = true;
        _dataHolder.WriteData();
    }

    public override bool IsOfferPurchased() {
        return _data.IsPurchased;
    }

    public FairytaleOfferType GetLastOpenedType() {
        return _data.LastOpenedType;
    }

    public void SetLastOpenedType(FairytaleOfferType type) {
        _data.LastOpenedType = type;
        _dataHolder.WriteData();
    }
}
