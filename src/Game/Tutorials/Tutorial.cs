/*
 * Plays an ordered list of serialized steps. Awake hides every step object, and each ShowNextStep
 * call advances the index from -1 and starts that step with a sound. Once the index passes the
 * last step, it publishes TutorialFinished instead.
 */
using System.Collections.Generic;
using Game.Tutorials.Events;
using Sound;
using UnityEngine;

namespace Game.Tutorials
{
    public class Tutorial : MonoBehaviour
    {
        [SerializeField]
        protected List<TutorialStep> _steps = new List<TutorialStep>();

        protected int _currentStep = -1;

        public virtual void ShowNextStep()
        {
            _currentStep++;

            // The index keeps rising past the end, so each extra call publishes TutorialFinished
            // again.
            if (_currentStep > _steps.Count - 1)
            {
                EventPublisher.Publish(new TutorialFinished());
                return;
            }
            _steps[_currentStep].StartStep();
            SoundPlayer.Play(SoundType.WindowIn);
        }

        /// <summary>
        /// Must not be called before the first ShowNextStep, because the index starts at -1 and
        /// indexing the step list with it throws.
        /// </summary>
        public void FinishCurrentStep() => _steps[_currentStep].FinishStep();

        private void Awake() => _steps.ForEach(c => c.gameObject.SetActive(false));
    }
}
