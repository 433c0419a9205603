/*
 * Handles the application-unpaused event by asking LevelWinWindowDataController to clear the
 * user's share-toggle opt-out when the pause lasted long enough. It depends on the paused handler
 * having stored the pause time first.
 */
using Mitaro.TreasureHunters.Pause.Events;
using Mitaro.TreasureHunters.Social;

namespace Mitaro.TreasureHunters.Windows.LevelWin.EventHandlers
{
    public class OnApplicationUnpausedEventHandler : IEventHandler<OnApplicationUnpausedEvent>
    {
        private readonly LevelWinWindowDataController _levelWinWindowDataController;
        
        public OnApplicationUnpausedEventHandler(LevelWinWindowDataController levelWinWindowDataController)
        {
            _levelWinWindowDataController = levelWinWindowDataController;
        }
        
        public void Handle(OnApplicationUnpausedEvent eventMessage)
        {
            _levelWinWindowDataController.TryToResetToggleValueAfterUnpause();
        }
    }
}
