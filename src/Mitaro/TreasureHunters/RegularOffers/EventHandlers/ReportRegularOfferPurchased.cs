/*
 * Maps a successful shop purchase to its offer and marks that offer as purchased; the three
 * fairytale items all count as the one Fairytale offer. Item types without a case fall through the
 * switch with no effect.
 */
using Mitaro.TreasureHunters.Payment.Events;

namespace Mitaro.TreasureHunters.RegularOffers.EventHandlers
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
				// For this offer, reporting the purchase also adds one map in its controller.
				case ShopItemType.OfferAceInTheHole:
					_regularOffersController.ReportOfferPurchased(RegularOfferType.AceInTheHole);
					break;
			}
		}
	}
}
