/*
 * When lives arrive from a friend's post message, queues a Lives entry with the event's count so
 * the rewards panel shows it.
 */
using Social.Events;

namespace Rewards.EventHandlers
{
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
