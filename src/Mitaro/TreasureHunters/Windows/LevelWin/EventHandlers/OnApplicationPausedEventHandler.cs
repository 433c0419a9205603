/*
 * Handles the application-paused event by having the shared LevelWinWindowDataController record
 * the pause moment. The unpause handler later compares against that moment to decide whether the
 * user's share-toggle opt-out is cleared.
 */
using Mitaro.TreasureHunters.Pause.Events;
using Mitaro.TreasureHunters.Social;

namespace Mitaro.TreasureHunters.Windows.LevelWin.EventHandlers
{
    public class OnApplicationPausedEventHandler : IEventHandler<OnApplicationPausedEvent>
    {
        private readonly LevelWinWindowDataController _levelWinWindowDataController;
        
        public OnApplicationPausedEventHandler(LevelWinWindowDataController levelWinWindowDataController)
        {
            _levelWinWindowDataController = levelWinWindowDataController;
        }
        
        public void Handle(OnApplicationPausedEvent eventMessage)
        {
            _levelWinWindowDataController.SaveAppPausedTime();
        }
    }
}
