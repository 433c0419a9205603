/*
 * Turns a successful purchase into queued rewards, choosing the rewards by the purchased
 * ShopItemType. Bundle offers read per-kind counts from the payment controller and queue several
 * reward kinds. Coin packages and the other listed seasonal offers queue coins only. The
 * AceInTheHole offer, when the player is on the map with all levels except the paywall completed,
 * marks the model dirty, decreases the offer's map count, sends an analytics event and opens the
 * NewSeason window. It then always publishes AceInTheHoleDataUpdated and queues a Paywall reward.
 * Types without a case fall through the switch with no effect.
 */
using Payment;
using Payment.Events;
using RegularOffers;
using RegularOffers.AceInTheHole;
using RegularOffers.AceInTheHole.Events;
using Scenes;
using Scenes_Legacy;

namespace Rewards_Legacy.EventHandlers
{
    public class OnPurchaseSuccededEventHandler : IEventHandler<ItemPurchaseSucceded>
    {
        private readonly IPaymentController _paymentController;
        private readonly IRewardsController _rewardsController;
        private readonly IRegularOffersController _regularOffersController;
        private readonly Analytics_Legacy.Main.IMainAnalyticsController _mainAnalyticsController;

        public OnPurchaseSuccededEventHandler
        (IPaymentController paymentController, IRewardsController rewardsController, IRegularOffersController regularOffersController, Analytics_Legacy.Main.IMainAnalyticsController mainAnalyticsController)
        {
            _paymentController = paymentController;
            _rewardsController = rewardsController;
            _regularOffersController = regularOffersController;
            _mainAnalyticsController = mainAnalyticsController;
        }

        public void Handle(ItemPurchaseSucceded eventMessage)
        {
            switch(eventMessage.PurchaseData.Type)
            {
                case ShopItemType.OfferNovice:
                case ShopItemType.OfferFairytale1:
                case ShopItemType.OfferFairytale2:

                    // The returned rewards are read by key, so they must hold an entry for each of
                    // the four kinds queued below.
                    var offerRewards = _paymentController.GetRewardsForShopItemType(eventMessage.PurchaseData.Type);
                    _rewardsController.AddRewardToQueue(RewardType.Coins, offerRewards[RewardType.Coins]);
                    _rewardsController.AddRewardToQueue(RewardType.SingleBonus, offerRewards[RewardType.SingleBonus]);
                    _rewardsController.AddRewardToQueue(RewardType.LineBonus, offerRewards[RewardType.LineBonus]);
                    _rewardsController.AddRewardToQueue(RewardType.MixerBonus, offerRewards[RewardType.MixerBonus]);
                    break;
                
                case ShopItemType.OfferAceInTheHole:
                    var mainProgressPoint = Models.Model.Root.Player.Progress.MainProgress.GetProgressPoint();
                    
                    // Both conditions must hold; a purchase off the map, or with levels still
                    // open, skips the count decrease and window but still reaches the publish and
                    // Paywall reward below.
                    if (ScenesManager_Legacy.CurrentSceneId == SceneId.Map && mainProgressPoint.AllLevelsExceptPaywallCompleted)
                    {
                        var aceInTheHoleOfferController =_regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);

                        Models.Model.SetDirty();
                        
                        aceInTheHoleOfferController.DecreaseMapsCount();
                        
                        _mainAnalyticsController.SendOpenEpisodeScreenViewEvent();
                        
                        Windows_Legacy.WindowsManager.OpenWindow(Windows_Legacy.WindowType.NewSeason, null);
                    }
                    
                    // Published on every AceInTheHole purchase, whether or not the block above
                    // ran.
                    EventPublisher.Publish(new AceInTheHoleDataUpdated());
                    // Count 0: the Paywall reward is identified by its type alone.
                    _rewardsController.AddRewardToQueue(RewardType.Paywall, 0);
                    break;
                
                case ShopItemType.NewSeasonOffer:
                    // Same kinds as the bundle case above plus UnlimitedLives, so the returned
                    // rewards must also hold that key.
                    var newSeasonOfferrewards = _paymentController.GetRewardsForShopItemType(eventMessage.PurchaseData.Type);
                    _rewardsController.AddRewardToQueue(RewardType.Coins, newSeasonOfferrewards[RewardType.Coins]);
                    _rewardsController.AddRewardToQueue(RewardType.SingleBonus, newSeasonOfferrewards[RewardType.SingleBonus]);
                    _rewardsController.AddRewardToQueue(RewardType.LineBonus, newSeasonOfferrewards[RewardType.LineBonus]);
                    _rewardsController.AddRewardToQueue(RewardType.MixerBonus, newSeasonOfferrewards[RewardType.MixerBonus]);
                    _rewardsController.AddRewardToQueue(RewardType.UnlimitedLives, newSeasonOfferrewards[RewardType.UnlimitedLives]);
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
                case ShopItemType.CoinsPackage1_1:
                case ShopItemType.CoinsPackage2_1:
                case ShopItemType.CoinsPackage3_1:
                case ShopItemType.CoinsPackage4_1:
                    // Only the Coins entry is read; any other kinds the payment controller returns
                    // for these types are not queued.
                    var rewards = _paymentController.GetRewardsForShopItemType(eventMessage.PurchaseData.Type);
                    var coins = rewards[RewardType.Coins];
                    _rewardsController.AddRewardToQueue(RewardType.Coins, coins);
                    break;
            }
        }
    }
}
