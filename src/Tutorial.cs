/*
 * Runs a tutorial as an ordered list of step objects, hidden on Awake and started one at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour
{
    [SerializeField]
    protected List<TutorialStep> _steps = new List<TutorialStep>();

    /// <summary>
    /// Starts at -1 so the first ShowNextStep starts step 0. FinishCurrentStep before any
    /// ShowNextStep would index -1.
    /// </summary>
    protected int _currentStep = -1;

    private void Awake()
    {
        _steps.ForEach(c => c.gameObject.SetActive(false));
    }

    /// <summary>
    /// Moving past the last step publishes TutorialFinished instead of starting a step. The
    /// previous step is not finished here; callers use FinishCurrentStep for that.
    /// </summary>
    public virtual void ShowNextStep()
    {
        _currentStep++;
        if (_currentStep > _steps.Count - 1)
        {
            EventPublisher.Publish<Events.GameEvents.TutorialFinished>(new Events.GameEvents.TutorialFinished());
            return;
        }

        _steps[_currentStep].StartStep();
    }

    public void FinishCurrentStep()
    {
        _steps[_currentStep].FinishStep();
    }
}
