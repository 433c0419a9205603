/*
 * Turns a BonusClicked event into a bonus selection. Clicks are ignored while the input controller
 * reports control as unavailable; otherwise the field's item selection is cleared first, then
 * SelectBonus stores the type, hides the bonus bar and shows the bonus panel.
 */
using Assets.Sources.EventBusSystem;
using Game.Bonuses.Events;
using Game.Game;
using Game.Mixing;
using Game.Tutorials.Events;
using Zenject;

namespace Game.Bonuses.EventHandlers
{
    public class SelectBonusWhenBonusClicked : IEventHandler<BonusClicked>
    {
        private readonly Field.FieldController _fieldController;
        private readonly IGameBonusesController _gameBonusesController;
        private readonly InputController _inputController;
        public SelectBonusWhenBonusClicked(Field.FieldController fieldController, IGameBonusesController bonusesController, InputController inputController)
        {
            _fieldController = fieldController;
            _gameBonusesController = bonusesController;
            _inputController = inputController;
        }

        public void Handle(BonusClicked eventMessage)
        {
            if (!_inputController.IsControlAvailable)
                return;
            _fieldController.UnselectItem();
            _gameBonusesController.SelectBonus(eventMessage.BonusType);
        }
    }
}
