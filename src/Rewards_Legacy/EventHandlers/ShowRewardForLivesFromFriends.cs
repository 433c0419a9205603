/*
 * Queues a Lives reward whose count comes straight from the LivesRestoredFromPostMessage event.
 * The handler makes no other call, so it changes only the reward queue.
 */
using Social_Legacy.Events;

namespace Rewards_Legacy.EventHandlers
{
    using UnityEngine;

    public class ShowRewardForLivesFromFriends : IEventHandler<LivesRestoredFromPostMessage>
    {
        private readonly IRewardsController _rewardsController;

        public ShowRewardForLivesFromFriends(IRewardsController rewardsController)
        {
            _rewardsController = rewardsController;
        }

        public void Handle(LivesRestoredFromPostMessage eventMessage)
        {
            _rewardsController.AddRewardToQueue(RewardType.Lives, eventMessage.Count);
        }
    }
}
