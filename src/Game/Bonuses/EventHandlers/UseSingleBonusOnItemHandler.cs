/*
 * Applies the single-cell bonus to the item named by the event. SelectBonus(Single) runs first so
 * _selectedBonus already holds Single when UseBonusOnItem reads it; the event's call reason is
 * passed on, with FindCombinationsOrMoveItems as the completion callback.
 */
using Assets.Sources.EventBusSystem;
using Game.Bonuses.Events;
using Game.Field;
using Game.Game;
using Game.LastTarget.Events;
using Zenject;

namespace Game.Bonuses.EventHandlers
{
    public class UseSingleBonusOnItemHandler : IEventHandler<UseSingleBonusOnItem>
    {
        private readonly FieldController _fieldController;
        private readonly IGameBonusesController _gameBonusesController;

        public UseSingleBonusOnItemHandler(FieldController fieldController, IGameBonusesController bonusesController)
        {
            _fieldController = fieldController;
            _gameBonusesController = bonusesController;
        }

        public void Handle(UseSingleBonusOnItem eventMessage)
        {
            _gameBonusesController.SelectBonus(BonusType.Single);
            _gameBonusesController.UseBonusOnItem(eventMessage.Item, _fieldController.FindCombinationsOrMoveItems, eventMessage.CallReason);
        }
    }
}
