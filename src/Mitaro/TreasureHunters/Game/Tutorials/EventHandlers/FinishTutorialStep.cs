/*
 * Ends the current tutorial step when the player acts. Using a bonus or making a combination only
 * finishes the step, while pressing Next or selecting a bonus also shows the next one. Finishing
 * comes first because ShowNextStep moves the step index on.
 */
using Mitaro.TreasureHunters.Game.Tutorials.Events;
using Mitaro.TreasureHunters.Game.Bonuses.Events;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Field;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Tutorials.EventHandlers
{
    public class FinishTutorialStep : IEventHandler<PlayerUsedBonus>, IEventHandler<PlayerMadeCombination>, IEventHandler<PlayerSelectedBonus>, IEventHandler<UserClickedTutorialNextButton>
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
