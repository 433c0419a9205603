/*
 * Forwards a FocusBonus event's bonus type to the bonuses controller, which does the focusing; the
 * handler keeps no state and makes no checks.
 */
using JetBrains.Annotations;
using Bonuses;

namespace EventHandlers.GameEventHandlers
{
    public class HandleFocusBonus : IEventHandler<Events.GameEvents.FocusBonus>
    {
        private readonly IBonusesController _bonusesController;

        public HandleFocusBonus(IBonusesController bonusesController)
        {
            _bonusesController = bonusesController;
        }

        public void Handle(Events.GameEvents.FocusBonus eventMessage)
        {
            _bonusesController.FocusBonus(eventMessage.BonusType);
        }
    }
}
