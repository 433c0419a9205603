/*
 * Handles each FocusBonus event by passing its bonus type to the injected game bonuses
 * controller's FocusBonus.
 */
using Mitaro.TreasureHunters.Game.Tutorials.Events;

namespace Mitaro.TreasureHunters.Game.Bonuses.EventHandlers
{
    public class HandleFocusBonus : IEventHandler<FocusBonus>
    {
        readonly IGameBonusesController _gameBonusesController;
        
        public HandleFocusBonus(IGameBonusesController bonusesController)
        {
            _gameBonusesController = bonusesController;
        }
        
        public void Handle(FocusBonus eventMessage)
        {
            _gameBonusesController.FocusBonus(eventMessage.BonusType);
        }
    }
}
