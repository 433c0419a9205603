/*
 * Concrete levels controller for one season. InitializeLevels compares the requested season with
 * the player's opened season and gives each marker a state and a LevelParams that carries
 * LevelClick and LevelDown as callbacks. LevelClick publishes LevelClicked only when the pointer
 * hasn't moved past the drag limit since the press. Initialize and Dispose subscribe and
 * unsubscribe HandleLevelClick.
 */
using Map.Levels.EventHandlers;
using Map.Levels.Events;
using UnityEngine;
using Object = System.Object;

#pragma warning disable 0693

namespace Map.Levels
{
    public class LevelsController : BaseLevelsController
    {
        private LevelsParams _params;

        public LevelsController(LevelsView view) : base(view)
        {
        }

        public override void Initialize()
        {
            EventSubscriptions.Add<HandleLevelClick>();
        }

        public override void Dispose()
        {
            EventSubscriptions.Remove<HandleLevelClick>();
        }

        public override void InitializeLevels(BaseLevelsParams @params)
        {
            // The params must be LevelsParams, and they are kept because later clicks read the
            // season from them.
            _params = @params as LevelsParams;
            var openedLevel = UserDataHolder.GetOpenedLevel();
            // Earlier seasons are all Available and later ones all Unavailable; only the opened
            // season is split.
            if (_params.Season < openedLevel.OpenedSeason)
            {
                InitializeLevels(LevelState.Available);
            }
            else if (_params.Season > openedLevel.OpenedSeason)
            {
                InitializeLevels(LevelState.Unavailable);
            }
            else
            {
                for (var i = 0; i < _view.Levels.Count; i++)
                {
                    var levelState = LevelState.Unavailable;
                    // For example, opened level 5 gives indexes 0 to 4 Available, 5 Current, and 6
                    // and up Unavailable.
                    if (i < openedLevel.OpenedLevel)
                    {
                        levelState = LevelState.Available;
                    }
                    else if (i > openedLevel.OpenedLevel)
                    {
                        levelState = LevelState.Unavailable;
                    }
                    else
                    {
                        levelState = LevelState.Current;
                    }
                    // Every marker in the view is initialized, with its list index used as the
                    // level.
                    _view.Levels[i].LevelController.Initialize(new LevelParams(_params.Season, i, levelState, LevelClick, LevelDown));
                }
            }
        }

        protected sealed override void InitializeLevels(LevelState levelState)
        {
            for (var i = 0; i < _view.Levels.Count; i++)
            {
                _view.Levels[i].LevelController.Initialize(new LevelParams(_params.Season, i, levelState, LevelClick, LevelDown));
            }
        }

        protected sealed override void LevelClick(int level)
        {
            if (IsLevelClickAvailable)
            {
                EventPublisher.Publish(new LevelClicked(_params.Season, level));
            }
        }
    }
}
