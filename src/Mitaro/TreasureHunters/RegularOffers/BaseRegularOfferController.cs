/*
 * Contract for one offer's controller. OfferType is the key RegularOffersController uses to find
 * it, and UpdateSavedData is an optional hook that is empty by default.
 */
namespace Mitaro.TreasureHunters.RegularOffers
{
	public abstract class BaseRegularOfferController
	{
		protected readonly DataHolder _dataHolder;

		public abstract RegularOfferType OfferType { get; }
		public abstract void ReportOfferPurchased();
		public abstract bool IsOfferPurchased();

		public BaseRegularOfferController(DataHolder dataHolder)
		{
			_dataHolder = dataHolder;
		}
		
		public virtual void UpdateSavedData() {}
	}
}
