/*
 * Locked-metaworld window that shows a countdown fed by the controller's tick events and closes
 * itself when the lock ends. Both handlers are subscribed in Initialize and unsubscribed in
 * OnClose.
 */
namespace Windows_Legacy.MetaworldV2Locked {
    using System;
    using Metaworld;
    using Utils.Extensions;
    using UnityEngine;
    
    public class MetaworldV2LockedWindow : BaseWindow {
        [Zenject.Inject] private IMetaworldController _metaworldController;
        [SerializeField] private TextMeshController _timer; 

        public override void Initialize(BaseWindowParams @params) {
            base.Initialize(@params);
            _metaworldController.OnLockTimerTicked += OnLockTimerTicked;
            _metaworldController.OnLockTimerEnded += OnLockTimerEnded;
            // Draws the current value at once instead of waiting for the first tick.
            OnLockTimerTicked(_metaworldController.GetLockTimerValue());
            GetAnimator().Play("Default");
        }

        public override void OnClose() {
            base.OnClose();
            _metaworldController.OnLockTimerTicked -= OnLockTimerTicked;
            _metaworldController.OnLockTimerEnded -= OnLockTimerEnded;
        }

        private void OnLockTimerTicked(int seconds) {
            // The value is read as seconds and TimeSpan carries overflow upward; for example, 3725
            // becomes 1 h 2 min 5 s before formatting.
            _timer.SetText(new TimeSpan(0, 0, seconds).FormatToTimer(TimerFormatType.DdHhMmOrHhMmSs));
        }

        private void OnLockTimerEnded() {
            // Closes through the manager using this window's own type.
            WindowsManager.CloseWindow(WindowType, true);
        }
    }
}
