/*
 * Runs a fixed, serialized list of steps one at a time. Awake hides all steps, and each
 * ShowNextStep starts the next one with a sound. Once the list is used up, it publishes
 * TutorialFinished instead of starting a step.
 */
using System.Collections.Generic;
using UnityEngine;
using Mitaro.TreasureHunters.Sound;
using Mitaro.TreasureHunters.Game.Tutorials.Events;

namespace Mitaro.TreasureHunters.Game.Tutorials
{
    public class Tutorial : MonoBehaviour
    {
        [SerializeField]
        protected List<TutorialStep> _steps = new List<TutorialStep>();

        /// <summary>
        /// Starts at -1 so the first ShowNextStep starts step 0; FinishCurrentStep needs at least
        /// one ShowNextStep first.
        /// </summary>
        protected int _currentStep = -1;

        public virtual void ShowNextStep()
        {
            _currentStep++;

            // Calls after the last step keep adding to the index and publish TutorialFinished each
            // time.
            if (_currentStep > _steps.Count - 1)
            {
                EventPublisher.Publish(new TutorialFinished());
                return;
            }

            _steps[_currentStep].StartStep();
            SoundController.Play(SoundType.WindowIn);
        }

        public void FinishCurrentStep()
        {
            _steps[_currentStep].FinishStep();
        }

        void Awake()
        {
            _steps.ForEach(c => c.gameObject.SetActive(false));
        }
    }
}
