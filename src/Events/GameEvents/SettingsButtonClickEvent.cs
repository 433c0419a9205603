/*
 * Three events with no payload: a settings button click, an exit button click and a request to
 * generate random super tiles.
 */
namespace Events.GameEvents
{
    public class SettingsButtonClickEvent
    {
        public SettingsButtonClickEvent() { }
    }

    public class ExitButtonClickEvent
    {
        public ExitButtonClickEvent() { }
    }

    public class GenerateRandomSuperTilesRequested
    {
        public GenerateRandomSuperTilesRequested() { }
    }
}
