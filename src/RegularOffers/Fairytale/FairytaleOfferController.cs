/*
 * Tracks the fairytale offer's purchase and which fairytale variant was opened last, both kept in
 * the shared FairytaleOfferData entry. Each setter writes the whole DataHolder at once, so the
 * values survive restarts.
 */
namespace RegularOffers.Fairytale
{
	public class FairytaleOfferController : BaseRegularOfferController
	{
		private readonly FairytaleOfferData _data;

		public FairytaleOfferController(DataHolder dataHolder) : base(dataHolder)
		{
			_data = _dataHolder.Data.OffersData[RegularOfferType.Fairytale] as FairytaleOfferData;
		}

		public override RegularOfferType OfferType => RegularOfferType.Fairytale;

		public override void ReportOfferPurchased()
		{
			_data.IsPurchased = true;
			_dataHolder.WriteData();
		}

		public override bool IsOfferPurchased()
		{
			return _data.IsPurchased;
		}

		public FairytaleOfferType GetLastOpenedType()
		{
			return _data.LastOpenedType;
		}

		public void SetLastOpenedType(FairytaleOfferType type)
		{
			_data.LastOpenedType = type;
			_dataHolder.WriteData();
		}
	}
}
