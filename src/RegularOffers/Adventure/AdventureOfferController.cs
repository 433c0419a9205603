/*
 * Tracks whether the adventure offer was bought, using a plain BaseOfferData entry from the shared
 * DataHolder and saving the whole holder when the offer is marked purchased.
 */
namespace RegularOffers.Adventure
{
	public class AdventureOfferController : BaseRegularOfferController
	{
		private readonly BaseOfferData _data;

		public AdventureOfferController(DataHolder dataHolder) : base(dataHolder)
		{
			_data = _dataHolder.Data.OffersData[RegularOfferType.Adventure];
		}

		public override RegularOfferType OfferType => RegularOfferType.Adventure;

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
