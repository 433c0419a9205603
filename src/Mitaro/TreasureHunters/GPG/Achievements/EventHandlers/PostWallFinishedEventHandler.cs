/*
 * Reports successful wall posts to the achievements handler through UserSentPostWall. A
 * PostWallFinishedEvent with IsSuccess false is ignored and nothing is counted.
 */
using Mitaro.TreasureHunters.Social.Events;

namespace Mitaro.TreasureHunters.GPG.Achievements.EventHandlers
{
    public class PostWallFinishedEventHandler : IEventHandler<PostWallFinishedEvent>
    {
        private readonly IAchievementsHandler _achievementsHandler;

        public PostWallFinishedEventHandler(IAchievementsHandler achievementsHandler)
        {
            _achievementsHandler = achievementsHandler;
        }

        public void Handle(PostWallFinishedEvent eventMessage)
        {
            if (eventMessage.IsSuccess)
            {
                _achievementsHandler.UserSentPostWall();
            }
        }
    }
}
