/*
 * Turns a successful shop purchase into rewards queued on the rewards controller, choosing the
 * reward kind by item type and reading amounts from the payment controller. Coin amounts come from
 * each item's reward dictionary under the Coins key. The time-limited offer is the special case.
 * When it is bought on the map at level 20, the handler opens the current season, spends one of
 * the offer's maps, sends an analytics event and shows the new season window.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.Payment.Events;
using Mitaro.TreasureHunters.RegularOffers;
using Mitaro.TreasureHunters.RegularOffers.AceInTheHole;
using Mitaro.TreasureHunters.RegularOffers.AceInTheHole.Events;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Windows;

namespace Mitaro.TreasureHunters.Rewards.EventHandlers
{
	public class OnPurchaseSuccededEventHandler : IEventHandler<ItemPurchaseSucceded>
	{
		private readonly IPaymentController _paymentController;
		private readonly IRewardsController _rewardsController;
		private readonly IScenesController _scenesController;
		private readonly IRegularOffersController _regularOffersController;
		private readonly IMainAnalyticsController _mainAnalyticsController;
		private readonly IWindowsController _windowsController;

		public OnPurchaseSuccededEventHandler(
			IPaymentController paymentController,
			IRewardsController rewardsController,
			IScenesController scenesController,
			IRegularOffersController regularOffersController,
			IMainAnalyticsController mainAnalyticsController,
			IWindowsController windowsController)
		{
			_paymentController = paymentController;
			_rewardsController = rewardsController;
			_scenesController = scenesController;
			_regularOffersController = regularOffersController;
			_mainAnalyticsController = mainAnalyticsController;
			_windowsController = windowsController;
		}

		public void Handle(ItemPurchaseSucceded eventMessage)
		{
			switch (eventMessage.PurchaseData.Type)
			{
				case ShopItemType.OfferNovice:
				case ShopItemType.OfferFairytale2:
					// Novice and Fairytale2 queue the combined coins-and-bonuses reward with the
					// item's coin amount. The indexer throws KeyNotFoundException if the item's
					// rewards have no Coins entry.
					int rewardCoins = _paymentController.GetRewardsForShopItemType(eventMessage.PurchaseData.Type)[RewardType.Coins];
					_rewardsController.AddRewardToQueue(RewardType.CoinsAndBonuses, rewardCoins);
					break;
				case ShopItemType.OfferFairytale1:
					// rewardCoins was declared in the case above; C# switch sections share one
					// scope, so it is reused here.
					rewardCoins = _paymentController.GetRewardsForShopItemType(eventMessage.PurchaseData.Type)[RewardType.Coins];
					_rewardsController.AddRewardToQueue(RewardType.CoinsAndBonuses2, rewardCoins);
					break;
				case ShopItemType.OfferAceInTheHole:
					// The season is opened at once only on the map at level 20. Anywhere else only
					// the event and the reward below run, and MapsCount is not decreased.
					if (_scenesController.CurrentScene == SceneId.Map &&
					    UserDataHolder.GetOpenedLevel().OpenedLevel == 20)
					{
						var offerController = _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
						UserDataHolder.OpenSeason(UserDataHolder.GetOpenedLevel().OpenedSeason, true);
						offerController.DecreaseMapsCount();
						_mainAnalyticsController.SendOpenEpisodeScreenViewEvent();
						_windowsController.OpenWindow(WindowType.NewSeason);
					}
					// Published in both branches, so the offer button refreshes after any purchase
					// of this item.
					EventPublisher.Publish(new AceInTheHoleDataUpdated());
					// Queued with a count of 0 rather than an amount read from the payment
					// controller.
					_rewardsController.AddRewardToQueue(RewardType.Paywall, 0);
					break;
				case ShopItemType.NewSeasonOffer:
					// Fetched once and indexed five times; each of these keys must be present in
					// the item's reward dictionary, or the indexer throws.
					var rewards = _paymentController.GetRewardsForShopItemType(eventMessage.PurchaseData.Type);
					_rewardsController.AddRewardToQueue(RewardType.Coins, rewards[RewardType.Coins]);
					_rewardsController.AddRewardToQueue(RewardType.SingleBonus, rewards[RewardType.SingleBonus]);
					_rewardsController.AddRewardToQueue(RewardType.LineBonus, rewards[RewardType.LineBonus]);
					_rewardsController.AddRewardToQueue(RewardType.MixerBonus, rewards[RewardType.MixerBonus]);
					_rewardsController.AddRewardToQueue(RewardType.UnlimitedLives, rewards[RewardType.UnlimitedLives]);
					break;
				case ShopItemType.CoinsPackage1:
				case ShopItemType.CoinsPackage2:
				case ShopItemType.CoinsPackage3:
				case ShopItemType.CoinsPackage4:
				// Adventure, Fairytale3 and the seasonal and holiday offers give plain coins only.
				case ShopItemType.OfferAdventurePackage:
				case ShopItemType.OfferFairytale3:
				case ShopItemType.OfferVelvetSeason1:
				case ShopItemType.OfferVelvetSeason2:
				case ShopItemType.OfferValentinesDay:
				case ShopItemType.EasterSpecialOffer1:
				case ShopItemType.EasterSpecialOffer2:
					rewardCoins = _paymentController.GetRewardsForShopItemType(eventMessage.PurchaseData.Type)[RewardType.Coins];
					_rewardsController.AddRewardToQueue(RewardType.Coins, rewardCoins);
					break;
				default:
					// Item types without a case queue nothing.
					return;
			}
		}
	}
}
