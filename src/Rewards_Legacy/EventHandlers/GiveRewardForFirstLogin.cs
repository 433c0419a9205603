/*
 * Handles UserLoggedFirstTime by adding 1000 coins through the coins controller and queuing a
 * Coins reward with the same count.
 */
namespace Rewards_Legacy.EventHandlers
{
    using UnityEngine;
    using Currency;
    using Social_Legacy.Events;

    public class GiveRewardForFirstLogin : IEventHandler<UserLoggedFirstTime>
    {
        private readonly ICoinsController _coinsController;
        private readonly IRewardsController _rewardsController;

        public GiveRewardForFirstLogin(ICoinsController coinsController, IRewardsController rewardsController)
        {
            _coinsController = coinsController;
            _rewardsController = rewardsController;
        }

        public void Handle(UserLoggedFirstTime eventMessage)
        {
            // One value feeds both calls, so the amount credited and the amount queued always
            // match.
            int count = 1000;
            _coinsController.IncreaseCoinsCount(count);
            _rewardsController.AddRewardToQueue(RewardType.Coins, count);
        }
    }
}
