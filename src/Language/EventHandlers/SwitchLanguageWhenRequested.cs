// The game's own handler (no file of the project held it): LanguageButton publishes SwitchLanguageRequested and
// nothing took it; this one hands the chosen language to LanguageController.
using Windows.Events;

namespace Language.EventHandlers
{
    public class SwitchLanguageWhenRequested : IEventHandler<SwitchLanguageRequested>
    {
        public void Handle(SwitchLanguageRequested eventMessage)
        {
            LanguageController.SetLanguage(eventMessage.Language);
        }
    }
}
