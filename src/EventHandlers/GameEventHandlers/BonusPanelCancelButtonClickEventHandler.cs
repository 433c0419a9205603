/*
 * Reacts to the bonus panel's cancel-button event by telling the bonuses controller to unselect
 * the current bonus; the handler keeps no state beyond the injected controller.
 */
using JetBrains.Annotations;
using Bonuses;

namespace EventHandlers.GameEventHandlers
{
    public class BonusPanelCancelButtonClickEventHandler : IEventHandler<Events.GameEvents.BonusPanelCancelButtonClickEvent>
    {
        private readonly IBonusesController _bonusesController;

        public BonusPanelCancelButtonClickEventHandler(IBonusesController bonusesController)
        {
            _bonusesController = bonusesController;
        }

        public void Handle(Events.GameEvents.BonusPanelCancelButtonClickEvent eventMessage)
        {
            _bonusesController.UnselectBonus();
        }
    }
}
