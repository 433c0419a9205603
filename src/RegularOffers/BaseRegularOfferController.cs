/*
 * Base for the per-offer controllers that share one DataHolder; each names its offer type and
 * tracks purchases, and UpdateSavedData is empty unless overridden.
 */
namespace RegularOffers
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

		public virtual void UpdateSavedData()
		{
		}
	}
}
