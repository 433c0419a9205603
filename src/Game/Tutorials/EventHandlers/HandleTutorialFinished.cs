/*
 * Reacts to the end of a tutorial by clearing the tutorial flag, showing the tutorial pane and
 * asking the field to find combinations or move items.
 */
using Game.Field;
using Game.Tutorials.Events;

namespace Game.Tutorials.EventHandlers
{
    public class HandleTutorialFinished : IEventHandler<TutorialFinished>
    {
        private readonly ITutorialsController _tutorialsController;
        private readonly FieldController _fieldController;

        public HandleTutorialFinished(ITutorialsController tutorialsController, FieldController fieldController)
        {
            _tutorialsController = tutorialsController;
            _fieldController = fieldController;
        }

        public void Handle(TutorialFinished eventMessage)
        {
            // The flag is cleared before the field call, so the field resumes with tutorial mode
            // already off.
            _tutorialsController.IsTutorial = false;
            _tutorialsController.ShowTutorialPane();
            _fieldController.FindCombinationsOrMoveItems();
        }
    }
}
