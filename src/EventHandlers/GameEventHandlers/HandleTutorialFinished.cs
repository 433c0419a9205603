/*
 * When the tutorial finishes, this clears the tutorials controller's IsTutorial flag and then
 * shows the tutorial pane. Because the flag is cleared first, anything run by ShowTutorialPane
 * already sees the game as out of tutorial mode. Later runs of HandleFieldInitialized then take
 * the move-search and hint path.
 */
using UnityEngine;
using Windows;
using JetBrains.Annotations;

namespace EventHandlers.GameEventHandlers
{
    public class HandleTutorialFinished : IEventHandler<Events.GameEvents.TutorialFinished>
    {
        private readonly IWindowsController _windowsController;

        private readonly ITutorialsController _tutorialsController;

        private readonly Game.FieldController _fieldController;

        public HandleTutorialFinished(IWindowsController windowsController, ITutorialsController tutorialsController,
            Game.FieldController fieldController)
        {
            _windowsController = windowsController;
            _tutorialsController = tutorialsController;
            _fieldController = fieldController;
        }

        public void Handle(Events.GameEvents.TutorialFinished eventMessage)
        {
            _tutorialsController.IsTutorial = false;
            _tutorialsController.ShowTutorialPane();
        }

        private void OnInfoWindowClosed()
        {
            _fieldController.FindCombinationsOrMoveItems();
        }
    }
}
