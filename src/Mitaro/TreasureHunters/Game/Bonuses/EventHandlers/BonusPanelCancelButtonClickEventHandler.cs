/*
 * Routes a click on the bonus panel's cancel button to UnselectBonus, which restores the bonus row
 * and menu buttons and clears the selected bonus.
 */
using Mitaro.TreasureHunters.Game.Bonuses.Events;

namespace Mitaro.TreasureHunters.Game.Bonuses.EventHandlers
{
  public class BonusPanelCancelButtonClickEventHandler : IEventHandler<BonusPanelCancelButtonClickEvent>
  {
    readonly IGameBonusesController _gameBonusesController;

    public BonusPanelCancelButtonClickEventHandler(
      IGameBonusesController bonusesController) {
      _gameBonusesController = bonusesController;
    }

    public void Handle(BonusPanelCancelButtonClickEvent eventMessage) {
      _gameBonusesController.UnselectBonus();
    }
  }
}
