/*
 * Creates the tutorial at startup unless progress already records it as completed. It also exposes
 * ShowNextStep for the destroy-event handlers. SaveTutorialFinished is subscribed on every
 * Initialize, including when the tutorial is skipped, and is removed in Dispose.
 */
using Digger.Tutorials.EventHandlers;
using UnityEngine;

namespace Digger.Tutorials
{
    public class TutorialController : Zenject.IInitializable, System.IDisposable
    {
        private readonly DiggerProgressController _diggerProgressController;
        private readonly TutorialView _view;

        private Tutorial _tutorial;

        public TutorialController(DiggerProgressController diggerProgressController, TutorialView view)
        {
            _diggerProgressController = diggerProgressController;
            _view = view;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<SaveTutorialFinished>();

            // When the tutorial is already completed, _tutorial stays null, so later ShowNextStep
            // calls do nothing.
            if (_diggerProgressController.IsTutorialCompleted)
            {
                return;
            }

            _tutorial = _view.CreateTutorial();

            // The first advance moves the counter from -1 to 0 and shows step 0.
            ShowNextStep();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<SaveTutorialFinished>();
        }

        public void ShowNextStep()
        {
            if (_tutorial != null)
            {
                _tutorial.ShowNextStep();
            }
        }
    }
}
