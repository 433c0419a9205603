/*
 * Turns a successful store purchase into reward-panel entries, choosing by the purchased
 * ShopItemType. Most types look up their coin amount in the payment controller's reward table and
 * queue it under a reward type that selects the panel layout. The new-season offer queues five
 * separate entries. The ace-in-the-hole purchase can also open the current season and show the
 * new-season window. Types not listed queue nothing, and this handler grants nothing itself.
 */
using Analytics.Main;
using Payment;
using Payment.Events;
using RegularOffers;
using RegularOffers.AceInTheHole;
using RegularOffers.AceInTheHole.Events;
using Scenes;
using Windows;

namespace Rewards.EventHandlers
{
    public class OnPurchaseSuccededEventHandler : IEventHandler<ItemPurchaseSucceded>
    {
        private readonly IPaymentController _paymentController;
        private readonly IRewardsController _rewardsController;
        private readonly IScenesController _scenesController;
        private readonly IRegularOffersController _regularOffersController;
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly IWindowsController _windowsController;

        public OnPurchaseSuccededEventHandler(IPaymentController paymentController, IRewardsController rewardsController, IScenesController scenesController, IRegularOffersController regularOffersController, IMainAnalyticsController mainAnalyticsController, IWindowsController windowsController)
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
                {
                    // These offers use the combined coins-and-bonuses layout, but the count shown
                    // is only the coin amount; the indexer throws if the table has no Coins entry.
                    int coinsCount = _paymentController.GetRewardsForShopItemType(eventMessage.PurchaseData.Type)[RewardType.Coins];
                    _rewardsController.AddRewardToQueue(RewardType.CoinsAndBonuses, coinsCount);
                }
                    break;

                case ShopItemType.OfferFairytale1:
                {
                    int coinsCount = _paymentController.GetRewardsForShopItemType(eventMessage.PurchaseData.Type)[RewardType.Coins];
                    // Same lookup as above, shown with the second combined layout.
                    _rewardsController.AddRewardToQueue(RewardType.CoinsAndBonuses2, coinsCount);
                }
                    break;
                        
                case ShopItemType.OfferAceInTheHole:

                    // The season opens only when the map scene is current and the opened level is
                    // exactly 20. Bought anywhere else, only the data-updated event and the
                    // paywall entry follow.
                    if (_scenesController.CurrentScene == SceneId.Map 
                        && UserDataHolder.GetOpenedLevel().OpenedLevel == 20)
                    {
                        var aceInTheHoleController = _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
                        UserDataHolder.OpenSeason(UserDataHolder.GetOpenedLevel().OpenedSeason, true);
                        // Uses up one map from the offer after the season is opened.
                        aceInTheHoleController.DecreaseMapsCount();

                        _mainAnalyticsController.SendOpenEpisodeScreenViewEvent();
                        _windowsController.OpenWindow(WindowType.NewSeason);
                    }

                    // Published for every ace-in-the-hole purchase, whether or not the season was
                    // opened.
                    EventPublisher.Publish(new AceInTheHoleDataUpdated());
                    _rewardsController.AddRewardToQueue(RewardType.Paywall, 0);
                    
                    break;

                case ShopItemType.NewSeasonOffer:
                    // The table must contain all five keys read below, or the indexer throws and
                    // the remaining entries are not queued. Entries are queued in order, so the
                    // panel shows coins first and unlimited lives last.
                    var rewardsForNewSeasonOffer = _paymentController.GetRewardsForShopItemType(eventMessage.PurchaseData.Type);
                    _rewardsController.AddRewardToQueue(RewardType.Coins, rewardsForNewSeasonOffer[RewardType.Coins]);
                    _rewardsController.AddRewardToQueue(RewardType.SingleBonus, rewardsForNewSeasonOffer[RewardType.SingleBonus]);
                    _rewardsController.AddRewardToQueue(RewardType.LineBonus, rewardsForNewSeasonOffer[RewardType.LineBonus]);
                    _rewardsController.AddRewardToQueue(RewardType.MixerBonus, rewardsForNewSeasonOffer[RewardType.MixerBonus]);
                    _rewardsController.AddRewardToQueue(RewardType.UnlimitedLives, rewardsForNewSeasonOffer[RewardType.UnlimitedLives]);

                    break;
                case ShopItemType.CoinsPackage1:
                case ShopItemType.CoinsPackage2:
                case ShopItemType.CoinsPackage3:
                case ShopItemType.CoinsPackage4:
                case ShopItemType.OfferAdventurePackage:
                case ShopItemType.OfferFairytale3:

                case ShopItemType.OfferVelvetSeason1:
                case ShopItemType.OfferVelvetSeason2:

                case ShopItemType.OfferValentinesDay:

                case ShopItemType.EasterSpecialOffer1:
                case ShopItemType.EasterSpecialOffer2:
                {
                    // Coin packages and the remaining offers all show a coins-only panel with the
                    // table's coin amount.
                    var coinsCount = _paymentController.GetRewardsForShopItemType(eventMessage.PurchaseData.Type)[RewardType.Coins];
                    _rewardsController.AddRewardToQueue(RewardType.Coins, coinsCount);
                }
                    break;
            }
        }
    }
}
