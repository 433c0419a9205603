/*
 * Keeps whether the user turned off the share toggle, so every win window that receives this
 * instance sees the same choice, and forgets that choice after a long application pause.
 * Initialize registers the pause and unpause handlers, which call SaveAppPausedTime and then
 * TryToResetToggleValueAfterUnpause.
 */
using System;
using Mitaro.TreasureHunters.Windows.LevelWin.EventHandlers;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.LevelWin
{
    public class LevelWinWindowDataController : IInitializable
    {
        private bool _isUserTurnedOffShareToggle;
        private DateTime _appPausedTime;
        
        public void Initialize()
        {
            EventSubscriptions.Add<OnApplicationPausedEventHandler>();
            EventSubscriptions.Add<OnApplicationUnpausedEventHandler>();
        }

        public bool IsUserTurnedOffShareToggle
        {
            get { return _isUserTurnedOffShareToggle; }
            set { _isUserTurnedOffShareToggle = value; }
        }

        public void SaveAppPausedTime()
        {
            _appPausedTime = DateTime.Now;
        }

        public void TryToResetToggleValueAfterUnpause()
        {
            if (IsUserTurnedOffShareToggle)
            {
                // Only a pause longer than 15 seconds clears the opt-out, e.g. a 20-second pause
                // gives 20 > 15, so sharing defaults back to on.
                if ((DateTime.Now - _appPausedTime).TotalSeconds > 15)
                {
                    IsUserTurnedOffShareToggle = false;
                }
            }
        }
    }
}
