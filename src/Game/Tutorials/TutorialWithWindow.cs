/*
 * Tutorial variant that, after its last step, opens a window instead of starting another step, and
 * publishes TutorialFinished when that window closes.
 */
using Game.Tutorials.Events;
using UnityEngine;
using Windows;
using Windows.Tutorial;
using Zenject;

namespace Game.Tutorials
{
    public class TutorialWithWindow : Tutorial
    {
        [Inject]
        private readonly IWindowsController _windowsController;

        [SerializeField]
        private WindowType _windowType;
        
        public override void ShowNextStep()
        {
            _currentStep++;
            // With three steps, indices 0 to 2 start steps; reaching 3 opens the window.
            if (_currentStep > _steps.Count - 1)
            {
                _windowsController.OpenWindow(_windowType, new TutorialWindowParams(OnWindowClosed));
            }
            else
            {
                _steps[_currentStep].StartStep();
            }
        }

        private void OnWindowClosed()
        {
            EventPublisher.Publish(new TutorialFinished());
        }
    }
}
