/*
 * Counts started games. On each SceneInitialized for the game scene, it reads the game parameters
 * and, for normal or paywall levels only, increments the persisted GamesCount.
 */
using Game.Generation;
using Scenes;
using Scenes.Events;

namespace App.EventHandlers
{
    public class IncreaseGamesCount : IEventHandler<SceneInitialized>
    {
        private readonly SceneParamsHolder _sceneParamsHolder;
        private readonly PlayerPrefsDataHolder<ApplicationData> _appData;

        public IncreaseGamesCount(SceneParamsHolder sceneParamsHolder, PlayerPrefsDataHolder<ApplicationData> appData)
        {
            _sceneParamsHolder = sceneParamsHolder;
            _appData = appData;
        }

        public void Handle(SceneInitialized eventMessage)
        {
            if (eventMessage.SceneId != SceneId.Game)
            {
                return;
            }
            var gameParams = _sceneParamsHolder.GetParams<Game.GameParams>(SceneId.Game);
            // When game parameters are missing, or the level is a metaworld or any other type, the
            // counter is left unchanged. Each increment is written to storage immediately.
            if (gameParams != null)
            {
                if(gameParams.LevelType == LevelType.Normal || gameParams.LevelType == LevelType.PayWall)
                {
                    _appData.Data.GamesCount++;
                    _appData.WriteData();
                }
            }
        }
    }
}
