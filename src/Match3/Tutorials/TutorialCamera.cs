/*
 * Keeps its object active only while a tutorial message is up: it starts inactive, turns on when
 * the shown signal fires and turns off when the hidden signal fires. Subscriptions are made in
 * Initialize and removed in Dispose.
 */
using Scenes.Match3.Tutorials.Screens.Messages.Signals;
using Utils;
using Zenject;

namespace Match3.Tutorials
{
    public class TutorialCamera : MonoBeh
    {
        /// <summary>
        /// Not readonly because += and -= assign back to these fields.
        /// </summary>
        [Inject] private TutorialMessageHasBeenShown _tutorialMessageHasBeenShown;
        [Inject] private TutorialMessageHasBeenHided _tutorialMessageHasBeenHided;
        
        protected override void Initialize()
        {
            base.Initialize();
            _tutorialMessageHasBeenShown += OnTutorialMessageHasBeenShown;
            _tutorialMessageHasBeenHided += OnTutorialMessageHasBeenHided;
            SetActive(false);
        }

        protected override void Dispose()
        {
            base.Dispose();
            _tutorialMessageHasBeenShown -= OnTutorialMessageHasBeenShown;
            _tutorialMessageHasBeenHided -= OnTutorialMessageHasBeenHided;
        }

        private void OnTutorialMessageHasBeenShown()
        {
            SetActive(true);
        }
        
        private void OnTutorialMessageHasBeenHided()
        {
            SetActive(false);
        }
    }
}
