/*
 * Places the map arrow at the player's opened level and can set up an animated move from the
 * previous level. UpdateArrow picks the placement from the map entry mode and stores any move in
 * _moveAction. When the SceneInitialized handler, registered in Initialize, calls TryToMoveArrow,
 * that move plays. In MoveToNextLevelAndStart mode, finishing the move publishes LevelClicked for
 * the opened level.
 */
using Zenject;
using Mitaro.TreasureHunters.Map.Levels;
using System;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Map.Levels.Events;

namespace Mitaro.TreasureHunters.Map
{
    public class ArrowController : IArrowController, IInitializable, System.IDisposable
    {
        private readonly ILevelsController _levelsController;
        private readonly SceneParamsRepository _sceneParamsRepository;
        private readonly Arrow _arrow;
        private readonly IMapModel _mapModel;
        private int _season;

        /// <summary>
        /// Pending move, built by UpdateArrow and run by TryToMoveArrow. It is never cleared, so
        /// each TryToMoveArrow call repeats it.
        /// </summary>
        System.Action _moveAction = null;
         
        public ArrowController(ILevelsController levelsController, SceneParamsRepository sceneParamsRepository, Arrow arrow, IMapModel mapModel)
        {
            _levelsController = levelsController;
            _sceneParamsRepository = sceneParamsRepository;
            _arrow = arrow;
            _mapModel = mapModel;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.TryToMoveArrowWhenMapSceneInitialized>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.TryToMoveArrowWhenMapSceneInitialized>();
        }

        public void UpdateArrow()
        {
            _season = _mapModel.CurrentSeason;
            OpenedLevelWithSeasonData openedLevelData = UserDataHolder.GetOpenedLevel();
            var mapParams = _sceneParamsRepository.GetParams<MapParams>(SceneId.Map);
            
            try
            {
                // The arrow is shown only when the season on view is the one containing the opened
                // level.
                _arrow.gameObject.SetActive(openedLevelData.OpenedSeason == _season);

                if (mapParams.Mode == MapEntryMode.None || mapParams.Mode == MapEntryMode.SwitchToNextSeason)
                {
                    _arrow.SetToPosition(_levelsController.GetPositionForLevel(UserDataHolder.GetOpenedLevel().OpenedLevel));
                }
                else
                {
                    // Starts one level back. With opened level 7, the arrow sits on 6 and later
                    // moves to 7.
                    _arrow.SetToPosition(_levelsController.GetPositionForLevel(openedLevelData.OpenedLevel - 1));

                    // Only MoveToNextLevelAndStart gets a completion callback. Other modes move
                    // without one.
                    Action callback = mapParams.Mode == MapEntryMode.MoveToNextLevelAndStart ? OnArrowMoveComplete : (Action)null;
                    _moveAction = () =>
                    {
                        _arrow.MoveToPosition(_levelsController.GetPositionForLevel(openedLevelData.OpenedLevel), callback);
                    };
                    // Resets the entry mode so that a later UpdateArrow places the arrow directly
                    // instead of setting up the move again.
                    mapParams.Mode = MapEntryMode.None;
                }
            }
            catch (Exception) 
            {
                //set arrow to opened level.
                _arrow.SetToPosition(_levelsController.GetPositionForLevel(openedLevelData.OpenedLevel));
            }
        }

        public void TryToMoveArrow()
        {
            if (_moveAction != null)
            {
                _moveAction();
            }
        }

        private void OnArrowMoveComplete()
        {
            OpenedLevelWithSeasonData data = UserDataHolder.GetOpenedLevel();
            EventPublisher.Publish(new LevelClicked(_season, data.OpenedLevel));
        }
    }
}
