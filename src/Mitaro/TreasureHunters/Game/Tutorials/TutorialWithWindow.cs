/*
 * Extends Tutorial so that running past the last step opens a tutorial window instead of ending
 * right away. TutorialFinished is published only when that window closes.
 */
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Game.Tutorials.Events;
using Zenject;
using UnityEngine;
using Mitaro.TreasureHunters.Windows.Tutorial;

namespace Mitaro.TreasureHunters.Game.Tutorials
{
    public class TutorialWithWindow : Tutorial
    {
        [Inject] private readonly IWindowsController _windowsController;

        [SerializeField] private WindowType _windowType;

        public override void ShowNextStep()
        {
            _currentStep++;

            // The index is incremented first. With 3 steps, a fourth call makes _currentStep 3,
            // which is beyond index 2, so the window opens.
            if (_currentStep > _steps.Count - 1)
            {
                _windowsController.OpenWindow(_windowType,
                    new TutorialWindowParams(OnWindowClosed)
                );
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
