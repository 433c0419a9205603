/*
 * When one move is left, this asks the last-target controller to calculate the last target;
 * LevelIsLostHandler later checks that controller's IsLastTargetEventTriggered flag.
 */
using JetBrains.Annotations;
using Game.LastTarget;

namespace EventHandlers.GameEventHandlers
{
    public class OneMoveLeftHandler : IEventHandler<Events.GameEvents.OneMoveLeft>
    {
        private readonly LastTargetController _lastTargetController;

        public OneMoveLeftHandler(LastTargetController lastTargetController)
        {
            _lastTargetController = lastTargetController;
        }

        public void Handle(Events.GameEvents.OneMoveLeft eventMessage)
        {
            _lastTargetController.CalculateLastTarget();
        }
    }
}
