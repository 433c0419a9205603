/*
 * On every SceneInitialized event, whatever the scene id, asks the arrow controller to run its
 * pending move.
 */
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Scenes.Events;

namespace Mitaro.TreasureHunters.Metaworld.EventHandlers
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
