/*
 * On every SceneChangedEvent, asks the music controller to update its clip so that playback
 * follows the scene; MusicController.Initialize subscribes this handler.
 */
using Scenes.Events;

namespace Music.EventHandlers
{
    public class SceneChangedEventHandler : IEventHandler<SceneChangedEvent>
    {
        public IMusicController _musicController;

        public SceneChangedEventHandler(IMusicController musicController)
        {
            _musicController = musicController;
        }

        public void Handle(SceneChangedEvent eventMessage)
        {
            _musicController.UpdateAudioClip();
        }
    }
}
