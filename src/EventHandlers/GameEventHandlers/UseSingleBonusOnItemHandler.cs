/*
 * Applies the Single bonus to one item: the bonus is selected, then used on the event's item, with
 * FindCombinationsOrMoveItems as the callback and the event's call reason passed on.
 */
using JetBrains.Annotations;
using Bonuses;

namespace EventHandlers.GameEventHandlers
{
    public class UseSingleBonusOnItemHandler : IEventHandler<Events.GameEvents.UseSingleBonusOnItem>
    {
        private readonly Game.FieldController _fieldController;
        private readonly IBonusesController _bonusesController;

        public UseSingleBonusOnItemHandler(Game.FieldController fieldController, IBonusesController bonusesController)
        {
            _fieldController = fieldController;
            _bonusesController = bonusesController;
        }

        public void Handle(Events.GameEvents.UseSingleBonusOnItem eventMessage)
        {
            // Selecting first puts the bonuses controller on Single, whatever bonus was selected
            // before.
            _bonusesController.SelectBonus(BonusType.Single);
            _bonusesController.UseBonusOnItem(eventMessage.Item,
            _fieldController.FindCombinationsOrMoveItems, eventMessage.CallReason);
        }
    }
}
