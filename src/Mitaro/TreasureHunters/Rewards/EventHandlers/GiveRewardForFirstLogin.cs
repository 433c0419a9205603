/*
 * On a user's first login, adds 1000 coins to the balance and also queues a 1000-coin reward
 * entry. These are separate effects, so both calls are made.
 */
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.Social.Events;

namespace Mitaro.TreasureHunters.Rewards.EventHandlers
{
	public class GiveRewardForFirstLogin: IEventHandler<UserLoggedFirstTime>
	{
		private readonly ICoinsController _coinsController;
		private readonly IRewardsController _rewardsController;

		public GiveRewardForFirstLogin(
			ICoinsController coinsController,
			IRewardsController rewardsController)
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
