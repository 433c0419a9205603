/*
 * Scrolls the map to a level chosen from the player's progress and the season on display. It keeps
 * the SwitchSeason handler subscribed between Initialize and Dispose.
 */
using System;
using Map.Clouds.EventHandlers;
using Map.Levels;
using Map.MapMoving;
using Scenes;
using Zenject;

namespace Map.Clouds
{
    public class CloudsMovingController : IInitializable, IDisposable
    {
        private readonly IMapModel _mapModel;
        private readonly SceneParamsHolder _sceneParamsHolder;
        private readonly ILevelsController _levelsController;
        private readonly IMapMover _mapMover;

        public CloudsMovingController(IMapModel mapModel, SceneParamsHolder sceneParamsHolder,
            ILevelsController levelsController, IMapMover mapMover)
        {
            _mapModel = mapModel;
            _sceneParamsHolder = sceneParamsHolder;
            _levelsController = levelsController;
            _mapMover = mapMover;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<SwitchSeason>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<SwitchSeason>();
        }

        public void UpdateMapMover()
        {
            var openedLevel = UserDataHolder.GetOpenedLevel();
            var mapParams = _sceneParamsHolder.GetParams<MapParams>(SceneId.Map);

            var mapOffset = 0f;
            // Stays 0 for seasons after the opened one, so the map goes to the first level's
            // offset.
            var level = 0;

            // A finished season targets the last played level, or index 20 when none is recorded.
            // The opened season targets the last played level, or the opened level when none is
            // recorded.
            if (_mapModel.CurrentSeason < openedLevel.OpenedSeason)
            {
                level = mapParams.LastPlayedLevel == null ? 20 : mapParams.LastPlayedLevel.Level;
            }
            else if (_mapModel.CurrentSeason == openedLevel.OpenedSeason)
            {
                level = mapParams.LastPlayedLevel == null ? openedLevel.OpenedLevel : mapParams.LastPlayedLevel.Level;
            }
            
            mapOffset = _levelsController.GetMapOffsetForLevel(level);

            _mapMover.MoveToPosition(mapOffset);
        }
    }
}
