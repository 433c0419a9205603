/*
 * Keeps the level win window's share toggle choice in memory and clears an opt-out after a long
 * pause. Initialize registers the pause and unpause handlers; a pause stores the current time, and
 * an unpause measures the gap against it.
 */
using System;
using Core.EventBusSignals;
using Pause.Events;
using Windows_Legacy.LevelWin.EventHandlers;
using Zenject;

namespace Windows_Legacy.LevelWin
{
    public class LevelWinWindowDataController : IInitializable
    {
        private bool _isUserTurnedOffShareToggle = false;

        private DateTime _appPausedTime;

        public void Initialize()
        {
            EventSubscriptions.Add<OnApplicationPausedEventHandler>();
            EventSubscriptions.Add<OnApplicationUnpausedEventHandler>();
        }

        public bool IsUserTurnedOffShareToggle
        {
            get => _isUserTurnedOffShareToggle;
            set => _isUserTurnedOffShareToggle = value;
        }

        public void SaveAppPausedTime()
        {
            _appPausedTime = DateTime.Now;
        }

        public void TryToResetToggleValueAfterUnpause()
        {
            if (_isUserTurnedOffShareToggle)
            {
                double delayFromAppPause = (DateTime.Now - _appPausedTime).TotalSeconds;
                // An opt-out survives a 10 s pause but is cleared after a 20 s one. With no pause
                // recorded, the default time makes the gap huge, so the opt-out is cleared.
                if (delayFromAppPause > 15)
                {
                    _isUserTurnedOffShareToggle = false;
                }
            }
        }
    }
}
