/*
 * Turns a BonusClicked event into a bonus selection and ignores the click while the input
 * controller reports that control is unavailable.
 */
using Mitaro.TreasureHunters.Game.Bonuses.Events;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Game;

namespace Mitaro.TreasureHunters.Game.Bonuses.EventHandlers
{
  public class SelectBonusWhenBonusClicked : IEventHandler<BonusClicked>
  {
    readonly FieldController _fieldController;
    readonly IGameBonusesController _gameBonusesController;
    readonly InputController _inputController;

    public SelectBonusWhenBonusClicked(
      FieldController fieldController,
      IGameBonusesController bonusesController,
      InputController inputController
    ) {
      _fieldController = fieldController;
      _gameBonusesController = bonusesController;
      _inputController = inputController;
    }

    public void Handle(BonusClicked eventMessage) {      
      if(!_inputController.IsControlAvailable) {
        return;
      }

      // Drops the current field item selection before entering bonus selection, so only the bonus
      // stays selected.
      _fieldController.UnselectItem();
      _gameBonusesController.SelectBonus(eventMessage.BonusType);
    }
  }
}
