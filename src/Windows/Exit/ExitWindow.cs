/*
 * A confirmation window for leaving the app: its quit action sends a close-app analytics event
 * before calling Application.Quit.
 */
using Analytics.Main;
using UnityEngine;
using Zenject;

namespace Windows.Exit
{
    public class ExitWindow : BaseWindow
    {
        [Inject] private IMainAnalyticsController _mainAnalyticsController;
        
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private void QuitButtonClick()
        {
            _mainAnalyticsController.SendCloseAppNavigationEvent();
            // The analytics call runs first because the app ends right after this.
            Application.Quit();
        }
    }
}
