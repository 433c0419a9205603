/*
 * When lives are restored from a post message, queues a lives reward using the count carried by
 * the event.
 */
using Mitaro.TreasureHunters.Social.Events;

namespace Mitaro.TreasureHunters.Rewards.EventHandlers
{
	public class ShowRewardForLivesFromFriends: IEventHandler<LivesRestoredFromPostMessage>
	{
		private readonly IRewardsController _rewardsController;

		public ShowRewardForLivesFromFriends(IRewardsController rewardsController) { _rewardsController = rewardsController; }

		public void Handle(LivesRestoredFromPostMessage eventMessage) {
			_rewardsController.AddRewardToQueue(RewardType.Lives, eventMessage.Count);
		}
	}
}
