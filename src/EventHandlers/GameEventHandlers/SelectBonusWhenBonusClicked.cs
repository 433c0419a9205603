/*
 * Handles a click on a bonus. If input is blocked, the click is dropped; otherwise any selected
 * field item is unselected before the clicked bonus type is selected.
 */
using JetBrains.Annotations;
using Bonuses;
using Game;

namespace EventHandlers.GameEventHandlers
{
    public class SelectBonusWhenBonusClicked : IEventHandler<Events.GameEvents.BonusClicked>
    {
        private readonly Game.FieldController _fieldController;

        private readonly IBonusesController _bonusesController;

        private readonly InputController _inputController;

        public SelectBonusWhenBonusClicked(Game.FieldController fieldController, IBonusesController bonusesController,
            InputController inputController)
        {
            _fieldController = fieldController;
            _bonusesController = bonusesController;
            _inputController = inputController;
        }

        public void Handle(Events.GameEvents.BonusClicked eventMessage)
        {
            if (!_inputController.IsControlAvailable) return;
            // Clearing the item selection first means the field no longer holds a selected item
            // once the bonus becomes selected.
            _fieldController.UnselectItem();
            _bonusesController.SelectBonus(eventMessage.BonusType);
        }
    }
}
