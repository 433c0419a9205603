/*
 * Shows a countdown while the metaworld is locked. It subscribes to the controller's tick and end
 * events on open and draws the current value at once, so the label is filled before the first
 * tick. It closes itself when the timer ends and unsubscribes on close.
 */
using System;
using Mitaro.TreasureHunters.Metaworld;

namespace Mitaro.TreasureHunters.Windows.MetaworldV2Locked
{
    public class MetaworldV2LockedWindow : BaseWindow
    {
        [Zenject.Inject]
        private IMetaworldController _metaworldController;

        [UnityEngine.SerializeField]
        private TextMeshController _timer;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _metaworldController.OnLockTimerTicked += OnLockTimerTicked;
            _metaworldController.OnLockTimerEnded += OnLockTimerEnded;
            OnLockTimerTicked(_metaworldController.GetLockTimerValue());

            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            base.OnClose();
            _metaworldController.OnLockTimerTicked -= OnLockTimerTicked;
            _metaworldController.OnLockTimerEnded -= OnLockTimerEnded;
        }
        
        private void OnLockTimerTicked(int seconds)
        {
            // Seconds beyond 59 roll over into larger units: 3725 becomes 1 hour, 2 minutes, 5
            // seconds.
            TimeSpan time = new TimeSpan(0, 0, seconds);
            
            _timer.SetText(time.FormatToTimer(TimerFormatType.DdHhMmOrHhMmSs));
        }

        private void OnLockTimerEnded()
        {
            _windowsController.CloseWindow(WindowType, true, false);
        }
    }
}
