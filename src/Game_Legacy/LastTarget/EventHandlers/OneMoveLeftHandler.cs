/*
 * Recalculates the last target each time a OneMoveLeft event arrives, leaving all the work to the
 * last-target controller.
 */
using Game_Legacy.GameField.Events;
using Match3.Scripts.Models.Services;

namespace Game_Legacy.LastTarget.EventHandlers
{
    public class OneMoveLeftHandler : IEventHandler<OneMoveLeft>
    {
        private readonly ILastTargetController _lastTargetController;

        public OneMoveLeftHandler(ILastTargetController lastTargetController) => _lastTargetController = lastTargetController;

        public void Handle(OneMoveLeft eventMessage) => _lastTargetController.CalculateLastTarget();
    }
}
