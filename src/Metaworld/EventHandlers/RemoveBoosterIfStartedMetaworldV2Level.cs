/*
 * Runs when a scene finishes initializing. It acts only for the game scene whose parameters
 * describe a MetaworldV2 level with a booster attached, and in that case it removes the booster
 * from that level.
 */
using Scenes;
using Scenes.Events;
using ValberelLib;

namespace Metaworld.EventHandlers
{
    public class RemoveBoosterIfStartedMetaworldV2Level : IEventHandler<SceneInitialized>
    {
        private readonly IMetaworldController _metaworldController;
        private readonly SceneParamsHolder _sceneParamsHolder;

        public RemoveBoosterIfStartedMetaworldV2Level(IMetaworldController metaworldController, SceneParamsHolder sceneParamsHolder)
        {
            _metaworldController = metaworldController;
            _sceneParamsHolder = sceneParamsHolder;
        }

        public void Handle(SceneInitialized eventMessage)
        {
            // Game parameters are read only for the game scene; every other scene returns early.
            if (eventMessage.SceneId != SceneId.Game)
            {
                return;
            }

            var gameParams = _sceneParamsHolder.GetParams<Game.GameParams>(SceneId.Game);
            // Both conditions must hold, so ordinary levels and MetaworldV2 levels without an
            // attached booster are left unchanged.
            if (gameParams.LevelType == LevelType.MetaworldV2 && _metaworldController.IsBoosterAttachedToLevel(gameParams.Level))
            {
                _metaworldController.RemoveBoosterFromLevel(gameParams.Level);
            }
        }
    }
}
