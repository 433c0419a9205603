/*
 * Handles every successful shop purchase but acts only when the item is a MetaworldV2 booster. It
 * then adds one free booster through the metaworld controller and queues a reward of that type
 * with count 1.
 */
using Payment.Events;
using Rewards;
using ValberelLib;

namespace Metaworld.EventHandlers
{
    public class AddPurchasedBooster : IEventHandler<ItemPurchaseSucceded>
    {
        private readonly IMetaworldController _metaworldController;
        private readonly IRewardsController _rewardsController;

        public AddPurchasedBooster(IMetaworldController metaworldController, IRewardsController rewardsController)
        {
            _metaworldController = metaworldController;
            _rewardsController = rewardsController;
        }

        public void Handle(ItemPurchaseSucceded eventMessage)
        {
            // SkipLevel also handles ItemPurchaseSucceded, so each handler filters on the item
            // type it owns.
            if (eventMessage.PurchaseData.Type != ShopItemType.MetaworldV2Booster)
            {
                return;
            }

            _metaworldController.AddFreeBooster();
            _rewardsController.AddRewardToQueue(RewardType.MetaworldV2Booster, 1);
        }
    }
}
