/*
 * Shows the remaining metaworld lock time and closes itself when the lock timer ends. Initialize
 * subscribes to the controller's tick and end events, then renders the current value immediately
 * so the text is correct before the first tick. OnClose removes both subscriptions.
 */
using System;
using Metaworld;
using Zenject;

namespace Windows.MetaworldV2Locked
{
    public class MetaworldV2LockedWindow : BaseWindow
    {
        [Inject] private IMetaworldController _metaworldController;

        [UnityEngine.SerializeField] private TextMeshController _timer;
        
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
            // Seconds become a TimeSpan before formatting. For example, 3725 becomes 1 h 2 min 5
            // s, rendered by the DdHhMmOrHhMmSs format.
            _timer.SetText(new TimeSpan(0, 0, seconds).FormatToTimer(TimerFormatType.DdHhMmOrHhMmSs));
        }

        private void OnLockTimerEnded()
        {
            // The window closes its own type when the lock ends, so it does not wait for the
            // player.
            _windowsController.CloseWindow(WindowType, true, false);
        }
    }
}
