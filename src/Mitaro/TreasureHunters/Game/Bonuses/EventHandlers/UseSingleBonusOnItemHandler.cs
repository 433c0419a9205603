/*
 * Handles UseSingleBonusOnItem by first making Single the selected bonus, then using it on the
 * event's item with the event's call reason. The order matters because UseBonusOnItem acts on
 * whichever bonus is selected. The field controller's FindCombinationsOrMoveItems is passed as the
 * callback to run after the bonus.
 */
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.LastTarget.Events;

namespace Mitaro.TreasureHunters.Game.Bonuses.EventHandlers
{
    public class UseSingleBonusOnItemHandler : IEventHandler<UseSingleBonusOnItem>
    {
        readonly FieldController _fieldController;
        readonly IGameBonusesController _gameBonusesController;
        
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
