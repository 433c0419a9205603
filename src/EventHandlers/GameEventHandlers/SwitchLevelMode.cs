/*
 * Passes the mode from each RequestSwitchLivesMode event to the lives panel controller's
 * SwitchMode; that controller is imported under the alias LivesController.
 */
using LivesController = TopPanels.Lives.LivesPanelController;

namespace EventHandlers.GameEventHandlers
{
    public class SwitchLevelMode : IEventHandler<Events.GameEvents.RequestSwitchLivesMode>
    {
        private readonly LivesController _livesController;

        public SwitchLevelMode(LivesController livesController)
        {
            _livesController = livesController;
        }

        public void Handle(Events.GameEvents.RequestSwitchLivesMode eventMessage)
        {
            _livesController.SwitchMode(eventMessage.Mode);
        }
    }
}
