/*
 * Treats every SceneInitialized event as an app launch by calling UserLaunchedApp. The handler
 * does no filtering, so each scene initialization counts.
 */
using Mitaro.TreasureHunters.Scenes.Events;

namespace Mitaro.TreasureHunters.GPG.Achievements.EventHandlers
{
    public class SceneInitializedEventHandler : IEventHandler<SceneInitialized>
    {
        private readonly IAchievementsHandler _achievementsHandler;

        public SceneInitializedEventHandler(IAchievementsHandler achievementsHandler)
        {
            _achievementsHandler = achievementsHandler;
        }

        public void Handle(SceneInitialized eventMessage)
        {
            _achievementsHandler.UserLaunchedApp();
        }
    }
}
