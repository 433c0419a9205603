/*
 * Handles every SceneInitialized event by asking the arrow controller to play any pending arrow
 * move. ArrowController registers this handler in Initialize and removes it in Dispose.
 */
using Zenject;
using Mitaro.TreasureHunters.Scenes.Events;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Map.Levels.Events;

namespace Mitaro.TreasureHunters.Map.EventHandlers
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
