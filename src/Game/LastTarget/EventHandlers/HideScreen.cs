/*
 * Hides the last-target screen when the player starts using a bonus, but only once the last-target
 * event has fired. Repeated hides are harmless because SwitchScreen(false) returns early when the
 * screen is already off.
 */
using Bonuses;
using Game.Bonuses.Events;
using JetBrains.Annotations;
using Zenject;

#pragma warning disable 0649

namespace Game.LastTarget.EventHandlers
{
    public class HideScreen : IEventHandler<PlayerStartedUsingBonus>
    {
        public HideScreen([NotNull] ILastTargetController lastTargetController)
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

        [NotNull]
        private readonly ILastTargetController _lastTargetController;
    }
}
