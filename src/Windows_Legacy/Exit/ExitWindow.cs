/*
 * Exit confirmation window that plays the "Shock" animation once when it opens. Quitting sends a
 * close-app analytics event and then calls Application.Quit.
 */
using Analytics_Legacy.Main;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.Exit
{
    public class ExitWindow : BaseWindow
    {
        [Inject] 
        private IMainAnalyticsController _mainAnalyticsController;
        
        [SerializeField] 
        private SkeletonAnimation _animator;
        
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            // The animation goes on track 0 with looping off, so it stops on its last frame.
            _animator.state.SetAnimation(0, "Shock", false);
        }

        private void QuitButtonClick()
        {
            _mainAnalyticsController.SendCloseAppNavigationEvent();
            Application.Quit();
        }
    }
}
