/*
 * On a user's first login, adds 1000 coins directly and queues a separate 1000-coin entry so the
 * rewards panel can show it. The two amounts are independent, so changing one does not change the
 * other.
 */
using Coins;
using Social.Events;
using Currency;

namespace Rewards.EventHandlers
{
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
            _coinsController.IncreaseCoinsCount(1000);
            _rewardsController.AddRewardToQueue(RewardType.Coins, 1000);
        }
    }
}
