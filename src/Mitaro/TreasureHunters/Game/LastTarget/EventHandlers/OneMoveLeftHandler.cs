/*
 * Asks the last-target controller to calculate the last target as soon as a OneMoveLeft event
 * arrives.
 */
using Mitaro.TreasureHunters.Game.Field.Events;

namespace Mitaro.TreasureHunters.Game.LastTarget.EventHandlers
{
    public class OneMoveLeftHandler : IEventHandler<OneMoveLeft>
    {
        private readonly ILastTargetController _lastTargetController;

        public OneMoveLeftHandler(ILastTargetController lastTargetController)
        {
            _lastTargetController = lastTargetController;
        }

        public void Handle(OneMoveLeft eventMessage)
        {
            _lastTargetController.CalculateLastTarget();
        }
    }
}
