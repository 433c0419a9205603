/*
 * Ends the current tutorial step when the player uses a bonus, makes a combination, selects a
 * bonus or presses Next. Selecting a bonus and pressing Next also show the next step straight
 * away, while the other two events only finish the current one.
 */
using Game.Bonuses.Events;
using Game.Field.Events;
using Game.Tutorials.Events;

namespace Game.Tutorials.EventHandlers
{
    public class FinishTutorialStep : 
        IEventHandler<PlayerUsedBonus>, 
        IEventHandler<PlayerMadeCombination>,
        IEventHandler<PlayerSelectedBonus>,
        IEventHandler<UserClickedTutorialNextButton>
    {
        private readonly ITutorialsController _tutorialsController;

        public FinishTutorialStep(ITutorialsController tutorialsController)
        {
            _tutorialsController = tutorialsController;
        }

        public void Handle(PlayerUsedBonus eventMessage)
        {
            _tutorialsController.FinishCurrentStep();
        }

        public void Handle(PlayerMadeCombination eventMessage)
        {
            _tutorialsController.FinishCurrentStep();
        }

        public void Handle(UserClickedTutorialNextButton eventMessage)
        {
            // The step is finished before the next one is shown, because showing advances the step
            // index and finishing acts on whatever index is current.
            _tutorialsController.FinishCurrentStep();
            _tutorialsController.ShowNextStep();
        }

        public void Handle(PlayerSelectedBonus eventMessage)
        {
            _tutorialsController.FinishCurrentStep();
            _tutorialsController.ShowNextStep();
        }
    }
}
