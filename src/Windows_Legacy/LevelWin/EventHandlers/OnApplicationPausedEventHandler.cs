/*
 * Forwards the application pause event to the level win data controller. The controller records
 * the pause time so that a later unpause can measure how long the game was paused.
 */
using Core.EventBusSignals;
using Pause.Events;

namespace Windows_Legacy.LevelWin.EventHandlers
{
    public class OnApplicationPausedEventHandler : IEventHandler<ApplicationPaused>
    {
        private readonly LevelWinWindowDataController _levelWinWindowDataController;

        public OnApplicationPausedEventHandler(LevelWinWindowDataController levelWinWindowDataController)
        {
            _levelWinWindowDataController = levelWinWindowDataController;
        }
        
        public void Handle(ApplicationPaused message)
        {
            _levelWinWindowDataController.SaveAppPausedTime();
        }
    }
}
