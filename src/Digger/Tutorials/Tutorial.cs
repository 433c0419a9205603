/*
 * Runs the tutorial as a sequence of steps. Each advance hides all steps, waits 0.4 s, and then
 * shows the step whose StepNumber equals the new counter. When no step matches, it publishes
 * TutorialFinished, which SaveTutorialFinished uses to store completion.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Digger.Tutorials.Events;
using UnityEngine;

namespace Digger.Tutorials
{
    public class Tutorial : MonoBehaviour
    {
        [SerializeField]
        private List<TutorialStep> _steps = new List<TutorialStep>();

        /// <summary>
        /// Starts at -1 so that the first advance shows the step numbered 0.
        /// </summary>
        private int _currentStep = -1;

        /// <summary>
        /// Set for the length of the 0.4 s wait. Any advance requested in that time is dropped, not
        /// queued.
        /// </summary>
        private bool _isTransitioning;

        public void ShowNextStep()
        {
            // Passes the coroutine to the Execute extension together with this component.
            CoShowNextStep().Execute(this);
        }

        private IEnumerator CoShowNextStep()
        {
            // Incremented before the delay; a second call during the wait is ignored.
            if (_isTransitioning)
            {
                yield break;
            }
            _isTransitioning = true;
            _currentStep++;

            // Hides every step, including ones that are not shown. The 0.3 s hide tween in
            // TutorialStep ends inside the 0.4 s wait below.
            _steps.ForEach(s => s.Show(false));
            yield return new WaitForSeconds(0.4f);
            _isTransitioning = false;

            // Steps are matched by StepNumber, not by their place in the list. If two steps share
            // a number, the first one in the list wins.
            var step = _steps.FirstOrDefault(s => s.StepNumber == _currentStep);
            if (step != null)
            {
                step.Show(true);
            }
            else
            {
                // With steps numbered 0 to 2, the fourth advance makes the counter 3, no step
                // matches, and the finish event is published.
                EventPublisher.Publish(new TutorialFinished());
            }
        }
    }
}
