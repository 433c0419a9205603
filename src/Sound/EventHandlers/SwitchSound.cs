/*
 * Handles SwitchSoundRequested by flipping the sound option and saving the options, so the new
 * setting is stored.
 */
using Sound.Events;

namespace Sound.EventHandlers
{
    public class SwitchSound : IEventHandler<SwitchSoundRequested>
    {
        public void Handle(SwitchSoundRequested eventMessage)
        {
            UserDataHolder.Options.Sound = !UserDataHolder.Options.Sound;
            UserDataHolder.SaveOptions();
        }
    }
}
