/*
 * Tracks only the Adventure offer's purchased flag, using its entry in DataHolder's shared data.
 * Marking a purchase writes the whole data set to storage at once.
 */
namespace Mitaro.TreasureHunters.RegularOffers.Adventure
{
	public class AdventureOfferController : BaseRegularOfferController
	{
		private readonly BaseOfferData _data;

		public override RegularOfferType OfferType { get { return RegularOfferType.Adventure; } }

		public AdventureOfferController(DataHolder dataHolder) : base(dataHolder)
		{
			_data = _dataHolder.Data.OffersData[RegularOfferType.Adventure];
		}

		public override void ReportOfferPurchased()
		{
			_data.IsPurchased = true;
			_dataHolder.WriteData();
		}

		public override bool IsOfferPurchased() { return _data.IsPurchased; }
	}
}
