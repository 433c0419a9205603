/*
 * Keeps the windows camera object active only while a window blackout is displayed. It starts
 * inactive after Initialize, turns on when the blackout-shown signal fires and turns off on the
 * hidden signal. Dispose removes both subscriptions.
 */
using Utils;
using Windows.Signals;
using Zenject;

namespace Windows
{
    public class WindowsCamera : MonoBeh
    {
        [Inject] private WindowBlackoutHasBeenShown _windowBlackoutHasBeenShown;
        [Inject] private WindowBlackoutHasBeenHided _windowBlackoutHasBeenHided;

        protected override void Initialize()
        {
            base.Initialize();
            
            _windowBlackoutHasBeenShown += OnWindowBlackoutHasBeenShown;
            _windowBlackoutHasBeenHided += OnWindowBlackoutHasBeenHided;

            // Starts inactive regardless of how the prefab is saved.
            SetActive(false);
        }

        protected override void Dispose()
        {
            base.Dispose();
            
            _windowBlackoutHasBeenShown -= OnWindowBlackoutHasBeenShown;
            _windowBlackoutHasBeenHided -= OnWindowBlackoutHasBeenHided;
        }

        private void OnWindowBlackoutHasBeenShown()
        {
            SetActive(true);
        }

        private void OnWindowBlackoutHasBeenHided()
        {
            SetActive(false);
        }
    }
}
