/*
 * Closes the bonus panel when its cancel button is clicked by calling UnselectBonus, which
 * restores the bonus bar and menu buttons and clears the selected bonus.
 */
using Game.Bonuses.Events;
using Zenject;

namespace Game.Bonuses.EventHandlers
{
    public class BonusPanelCancelButtonClickEventHandler : IEventHandler<BonusPanelCancelButtonClickEvent>
    {
        private readonly IGameBonusesController _gameBonusesController;

        public BonusPanelCancelButtonClickEventHandler(IGameBonusesController bonusesController)
        {
            _gameBonusesController = bonusesController;
        }

        public void Handle(BonusPanelCancelButtonClickEvent eventMessage)
        {
            _gameBonusesController.UnselectBonus();
        }
    }
}
