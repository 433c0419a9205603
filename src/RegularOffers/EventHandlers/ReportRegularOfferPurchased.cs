/*
 * Marks an offer purchased when a shop purchase succeeds, mapping the purchased item type to its
 * RegularOfferType. All three fairytale items mark the single Fairytale offer, and item types
 * without a case are ignored.
 */
using Payment.Events;

namespace RegularOffers.EventHandlers
{
	public class ReportRegularOfferPurchased : IEventHandler<ItemPurchaseSucceded>
	{
		private readonly IRegularOffersController _regularOffersController;
		
		public ReportRegularOfferPurchased(IRegularOffersController regularOffersController)
		{
			_regularOffersController = regularOffersController;
		}
		
		public void Handle(ItemPurchaseSucceded eventMessage)
		{
			switch (eventMessage.PurchaseData.Type)
			{
				case ShopItemType.OfferAdventurePackage:
					_regularOffersController.ReportOfferPurchased(RegularOfferType.Adventure);
					break;
				case ShopItemType.OfferNovice:
					_regularOffersController.ReportOfferPurchased(RegularOfferType.Novice);
					break;
				case ShopItemType.OfferFairytale1:
				case ShopItemType.OfferFairytale2:
				case ShopItemType.OfferFairytale3:
					_regularOffersController.ReportOfferPurchased(RegularOfferType.Fairytale);
					break;
				case ShopItemType.OfferAceInTheHole:
					_regularOffersController.ReportOfferPurchased(RegularOfferType.AceInTheHole);
					break;
			}
		}
	}
}
