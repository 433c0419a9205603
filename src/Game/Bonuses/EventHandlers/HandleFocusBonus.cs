/*
 * Passes a tutorial FocusBonus event's bonus type to the controller, which brings that bonus row
 * forward and lights only its glow.
 */
using Game.Tutorials.Events;
using Zenject;

namespace Game.Bonuses.EventHandlers
{
    public class HandleFocusBonus : IEventHandler<FocusBonus>
    {
        private readonly IGameBonusesController _gameBonusesController;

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
