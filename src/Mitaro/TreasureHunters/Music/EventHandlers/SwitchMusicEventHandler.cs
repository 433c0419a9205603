/*
 * On every SwitchMusicEvent, calls the parameterless SwitchMusic, which flips the saved music
 * option; MusicController.Initialize subscribes this handler.
 */
using Music.Events;

namespace Music.EventHandlers
{
    public class SwitchMusicEventHandler : IEventHandler<SwitchMusicEvent>
    {
        private readonly IMusicController _musicController;

        public SwitchMusicEventHandler(IMusicController musicController)
        {
            _musicController = musicController;
        }

        public void Handle(SwitchMusicEvent eventMessage)
        {
            _musicController.SwitchMusic();
        }
    }
}
