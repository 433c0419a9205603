/*
 * Forwards each OneMoveLeft event to CalculateLastTarget, which decides whether the single
 * remaining target can still be reached and, if not, shows the last-target screen.
 */
using Game.Field.Events;
using JetBrains.Annotations;
using Zenject;

#pragma warning disable 0649

namespace Game.LastTarget.EventHandlers
{
    public class OneMoveLeftHandler : IEventHandler<OneMoveLeft>
    {
        public OneMoveLeftHandler([NotNull] ILastTargetController lastTargetController)
        {
            _lastTargetController = lastTargetController;
        }

        public void Handle(OneMoveLeft eventMessage)
        {
            _lastTargetController.CalculateLastTarget();
        }

        [NotNull]
        private readonly ILastTargetController _lastTargetController;
    }
}
