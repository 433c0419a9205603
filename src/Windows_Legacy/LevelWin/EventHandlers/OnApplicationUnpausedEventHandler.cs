/*
 * On application unpause, asks the level win data controller to clear the user's share toggle
 * opt-out if the pause lasted more than 15 seconds.
 */
using Core.EventBusSignals;
using Pause.Events;

namespace Windows_Legacy.LevelWin.EventHandlers
{
    public class OnApplicationUnpausedEventHandler : IEventHandler<ApplicationUnpaused>
    {
        private readonly LevelWinWindowDataController _levelWinWindowDataController;

        public OnApplicationUnpausedEventHandler(LevelWinWindowDataController levelWinWindowDataController)
        {
            _levelWinWindowDataController = levelWinWindowDataController;
        }
        
        public void Handle(ApplicationUnpaused message)
        {
            _levelWinWindowDataController.TryToResetToggleValueAfterUnpause();
        }
    }
}
