/*
 * Tracks whether the novice offer was bought, using a plain BaseOfferData entry from the shared
 * DataHolder and writing the holder when the purchase is reported.
 */
namespace RegularOffers.Novice
{
	public class NoviceOfferController : BaseRegularOfferController
	{
		private readonly BaseOfferData _data;

		public NoviceOfferController(DataHolder dataHolder) : base(dataHolder)
		{
			_data = _dataHolder.Data.OffersData[RegularOfferType.Novice];
		}

		public override RegularOfferType OfferType => RegularOfferType.Novice;

		public override void ReportOfferPurchased()
		{
			_data.IsPurchased = true;
			_dataHolder.WriteData();
		}

		public override bool IsOfferPurchased()
		{
			return _data.IsPurchased;
		}
	}
}
