/*
 * Clears the shared LevelEvents flags when the Game scene is initialized, so flags from one level
 * do not carry into the next. Other scenes leave the flags as they are.
 */
using Scenes;
using Scenes.Events;

namespace TemporalOffers.EventHandlers
{
    public class ResetLevelEvents : IEventHandler<SceneInitialized>
    {
        private readonly LevelEvents _levelEvents;

        public ResetLevelEvents(LevelEvents levelEvents)
        {
            _levelEvents = levelEvents;
        }

        public void Handle(SceneInitialized eventMessage)
        {
            if (eventMessage.SceneId == SceneId.Game)
            {
                _levelEvents.Reset();
            }
        }
    }
}
