/*
 * Advances the tutorial after three player actions: making a combination, using a bonus, or
 * selecting a bonus. All three finish the current step, but only bonus selection also shows the
 * next step straight away; the other two only close the step.
 */
using Prime31;
using UnityEngine;
using JetBrains.Annotations;

namespace EventHandlers.GameEventHandlers
{
    public class FinishTutorialStep : IEventHandler<Events.GameEvents.PlayerMadeCombination>,
        IEventHandler<Events.GameEvents.PlayerUsedBonus>, IEventHandler<Events.GameEvents.PlayerSelectedBonus>
    {
        private readonly ITutorialsController _tutorialsController;

        public FinishTutorialStep(ITutorialsController tutorialsController)
        {
            _tutorialsController = tutorialsController;
        }

        public void Handle(Events.GameEvents.PlayerUsedBonus eventMessage)
        {
            _tutorialsController.FinishCurrentStep();
        }

        public void Handle(Events.GameEvents.PlayerMadeCombination eventMessage)
        {
            _tutorialsController.FinishCurrentStep();
        }

        public void Handle(Events.GameEvents.PlayerSelectedBonus eventMessage)
        {
            // Finishing must come before ShowNextStep, so that the step being closed is the
            // current one and not the one just shown.
            _tutorialsController.FinishCurrentStep();
            _tutorialsController.ShowNextStep();
        }
    }
}
