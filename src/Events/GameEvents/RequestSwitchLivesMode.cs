/*
 * Event carrying the LivesMode to switch to, fixed at construction.
 */
using TopPanels.Lives;
namespace Events.GameEvents
{
    public class RequestSwitchLivesMode
    {
        public RequestSwitchLivesMode(LivesMode mode)
        {
            Mode = mode;
        }

        public LivesMode Mode { get; private set; }
    }
}
