/*
 * When the player starts using a bonus, switches the last-target screen off, but only if the
 * last-target event has already been triggered.
 */
using Game_Legacy.Bonuses.Events;
using Match3.Scripts.Models.Services;

namespace Game_Legacy.LastTarget.EventHandlers
{
    public class HideScreen : IEventHandler<PlayerStartedUsingBonus>
    {
        private readonly ILastTargetController _lastTargetController;

        public HideScreen(ILastTargetController lastTargetController) => _lastTargetController = lastTargetController;

        public void Handle(PlayerStartedUsingBonus eventMessage)
        {
            if (_lastTargetController.IsLastTargetEventTriggered)
                _lastTargetController.SwitchScreen(false);
        }
    }
}
