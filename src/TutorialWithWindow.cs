/*
 * Tutorial variant that opens a window after the last step. TutorialFinished is published only
 * once that window reports it was closed.
 */
using UnityEngine;
using Zenject;

public class TutorialWithWindow : Tutorial
{
    #region Dependencies
    /// <summary>
    /// Injected by Zenject into a readonly field, so it is not assigned in any constructor.
    /// </summary>
    [Inject]
    private readonly IWindowsController _windowsController;
    #endregion

    [SerializeField]
    private WindowType _windowType;

    public override void ShowNextStep()
    {
        _currentStep++;
        if (_currentStep > _steps.Count - 1)
        {
            // Takes the place of the base class's immediate TutorialFinished. The event comes from
            // OnWindowClosed instead.
            _windowsController.OpenWindow(_windowType, new Windows.TutorialWindowParams(OnWindowClosed));
            return;
        }
        _steps[_currentStep].StartStep();
    }

    private void OnWindowClosed()
    {
        EventPublisher.Publish<Events.GameEvents.TutorialFinished>(new Events.GameEvents.TutorialFinished());
    }
}
