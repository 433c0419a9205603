/*
 * Tracks the Fairytale offer's purchased flag and its last opened variant, both in the shared
 * offers data. Each setter writes the full data set to PlayerPrefs straight away.
 */
namespace Mitaro.TreasureHunters.RegularOffers.Fairytale
{
	public class FairytaleOfferController : BaseRegularOfferController
	{
		private readonly FairytaleOfferData _data;

		public override RegularOfferType OfferType { get { return RegularOfferType.Fairytale; } }

		public FairytaleOfferController(DataHolder dataHolder) : base(dataHolder)
		{
			// This is null if the stored entry is not FairytaleOfferData; both Data constructors
			// create that type for this key.
			_data = _dataHolder.Data.OffersData[RegularOfferType.Fairytale] as FairytaleOfferData;
		}

		public override void ReportOfferPurchased()
		{
			_data.IsPurchased = true;
			_dataHolder.WriteData();
		}

		public override bool IsOfferPurchased() { return _data.IsPurchased; }

		public FairytaleOfferType GetLastOpenedType() { return _data.LastOpenedType; }
		public void SetLastOpenedType(FairytaleOfferType type)
		{
			_data.LastOpenedType = type;
			_dataHolder.WriteData();
		}
	}
}
