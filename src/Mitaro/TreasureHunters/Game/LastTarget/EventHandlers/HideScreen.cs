/*
 * Turns the last-target screen off when the player starts using a bonus, but only once the
 * last-target event has been triggered; otherwise it does nothing.
 */
using Mitaro.TreasureHunters.Game.Bonuses.Events;

namespace Mitaro.TreasureHunters.Game.LastTarget.EventHandlers
{
    public class HideScreen : IEventHandler<PlayerStartedUsingBonus>
    {
        private readonly ILastTargetController _lastTargetController;

        public HideScreen(ILastTargetController lastTargetController)
        {
            _lastTargetController = lastTargetController;
        }

        public void Handle(PlayerStartedUsingBonus eventMessage)
        {
            if (_lastTargetController.IsLastTargetEventTriggered)
            {
                _lastTargetController.SwitchScreen(false);
            }
        }
    }
}
