/*
 * Runs the arrow move prepared by ArrowController.UpdateArrow once the SceneInitialized event
 * arrives; ArrowController registers and removes this handler.
 */
using Scenes.Events;

namespace Map.EventHandlers
{
    public class TryToMoveArrowWhenMapSceneInitialized : IEventHandler<SceneInitialized>
    {
        private readonly IArrowController _arrowController;

        public TryToMoveArrowWhenMapSceneInitialized(IArrowController arrowController)
        {
            _arrowController = arrowController;
        }

        public void Handle(SceneInitialized eventMessage)
        {
            _arrowController.TryToMoveArrow();
        }
    }
}
