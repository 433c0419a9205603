/*
 * Places the map arrow on the player's opened level and, for some entry modes, prepares an
 * animated move from the previous level. UpdateArrow sets the position and stores the move, and
 * TryToMoveArrow runs it later; the TryToMoveArrowWhenMapSceneInitialized handler registered in
 * Initialize calls it when the scene reports it is initialized.
 */
using System;
using Map.EventHandlers;
using Map.Levels;
using Map.Levels.Events;
using Scenes;
using UnityEngine;
using Zenject;

namespace Map
{
    public class ArrowController : IArrowController, IInitializable, IDisposable
    {
        private readonly ILevelsController _levelsController;
        private readonly SceneParamsHolder _sceneParamsHolder;
        private readonly Arrow _arrow;
        private readonly IMapModel _mapModel;

        private int _season;
        private Action _moveAction;

        public ArrowController(ILevelsController levelsController, SceneParamsHolder sceneParamsHolder, Arrow arrow,
            IMapModel mapModel)
        {
            _levelsController = levelsController;
            _sceneParamsHolder = sceneParamsHolder;
            _arrow = arrow;
            _mapModel = mapModel;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<TryToMoveArrowWhenMapSceneInitialized>();
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<TryToMoveArrowWhenMapSceneInitialized>();
        }

        public void UpdateArrow()
        {
            _season = _mapModel.CurrentSeason;
            var openedLevelData = UserDataHolder.GetOpenedLevel();
            var sceneParams = _sceneParamsHolder.GetParams<MapParams>(SceneId.Map);
            try
            {
                // The arrow is shown only when the map shows the season that holds the opened
                // level.
                _arrow.gameObject.SetActive(openedLevelData.OpenedSeason == _season);
                // Plain entry or season switch: no animation, the arrow goes straight to the
                // opened level.
                if (sceneParams.Mode == MapEntryMode.None ||
                    sceneParams.Mode == MapEntryMode.SwitchToNextSeason)
                {
                    _arrow.SetToPosition(_levelsController.GetPositionForLevel(UserDataHolder.GetOpenedLevel().OpenedLevel));
                }
                else
                {
                    _arrow.SetToPosition(_levelsController.GetPositionForLevel(openedLevelData.OpenedLevel - 1));
                    // Only MoveToNextLevelAndStart opens the level after the move, by publishing
                    // LevelClicked; other modes just move.
                    var callback = sceneParams.Mode == MapEntryMode.MoveToNextLevelAndStart
                        ? OnArrowMoveComplete
                        : (Action) null;
                    _moveAction = () =>
                    {
                        _arrow.MoveToPosition(_levelsController.GetPositionForLevel(openedLevelData.OpenedLevel), callback);
                    };
                    // Mode is reset so a later UpdateArrow in the same scene does not animate
                    // again.
                    sceneParams.Mode = MapEntryMode.None;
                }
            }
            catch (Exception)
            {
                // If any step above throws, the arrow falls back to the opened level's position.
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
            var openedLevelData = UserDataHolder.GetOpenedLevel();
            EventPublisher.Publish(new LevelClicked(_season, openedLevelData.OpenedLevel));
        }
    }
}
