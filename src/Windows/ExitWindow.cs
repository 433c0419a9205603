/*
 * Confirms leaving the game: the quit button sends an analytics event and then quits the
 * application.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
    public class ExitWindow : BaseWindow
    {
        [Inject] private IAnalyticsController _analyticsController; 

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
            // The analytics call comes first because the application quits right after it.
            _analyticsController.SendCloseAppNavigationEvent();
            Application.Quit();
        }
    }
}
