/*
 * When the tutorial reports it is done, turns off the tutorial flag, shows the tutorial pane and
 * tells the field to look for combinations or move items.
 */
using UnityEngine;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Tutorials.Events;
using Mitaro.TreasureHunters.Game.Tutorials;

namespace Mitaro.TreasureHunters.Game.Tutorials.EventHandlers
{
    public class HandleTutorialFinished : IEventHandler<TutorialFinished>
    {
        private ITutorialsController _tutorialsController;
        private FieldController _fieldController;

        public HandleTutorialFinished(ITutorialsController tutorialsController, FieldController fieldController)
        {
            _tutorialsController = tutorialsController;
            _fieldController = fieldController;
        }

        public void Handle(TutorialFinished eventMessage)
        {
            _tutorialsController.IsTutorial = false;
            _tutorialsController.ShowTutorialPane();
            _fieldController.FindCombinationsOrMoveItems();
        }
    }
}
