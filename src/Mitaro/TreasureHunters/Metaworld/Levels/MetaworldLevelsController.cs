/*
 * Level list controller for the metaworld map. It keeps HandleLevelClick subscribed for its
 * lifetime and gives each level marker a state from the player's opened level for the current
 * metaworld's level type. Allowed clicks become LevelClicked events, and HandleLevelClick decides
 * what they do.
 */
using Mitaro.TreasureHunters.Metaworld.Events;
using Mitaro.TreasureHunters.Metaworld.EventHandlers;
using Mitaro.TreasureHunters.Map.Levels;

namespace Mitaro.TreasureHunters.Metaworld.Levels
{
    using UnityEngine;
    using Zenject;

    public class MetaworldLevelsController : BaseLevelsController
    {
        private readonly IMetaworldController _metaworldController;
        
        public MetaworldLevelsController(LevelsView view, IMetaworldController metaworldController) : base(view)
        {
            _metaworldController = metaworldController;
        }

        #region IInitializable
			
        public override void Initialize()
        {
	        EventSubscriptions.Add<HandleLevelClick>();
        }

        #endregion

        #region IDisposable

        public override void Dispose()
        {
	        EventSubscriptions.Remove<HandleLevelClick>();
        }

        #endregion

        #region BaseLevelsController

        /// <summary>
        /// States come only from the saved opened level; MetaworldMapController calls this with
        /// null params.
        /// </summary>
        public override void InitializeLevels(BaseLevelsParams @params)
        {
	        var openedLevelData = UserDataHolder.GetMetaworldOpenedLevel(_metaworldController.GetLevelTypeForCurrentMetaworld());
            for (var i = 0; i < _view.Levels.Count; i++)
            {
	            var levelState = LevelState.Unavailable;
	            
	            // For example, with OpenedLevel 2, indexes 0 and 1 are Available, index 2 is
	            // Current, and index 3 onward is Unavailable. If OpenedLevel is at or past the
	            // level count, every level is Available.
	            if (i < openedLevelData.OpenedLevel)
	            {
	                levelState = LevelState.Available;
	            }
	            else if (i > openedLevelData.OpenedLevel)
	            {
	                levelState = LevelState.Unavailable;
	            }
	            else
	            {
	                levelState = LevelState.Current;
	            }

                _view.Levels[i].LevelController.Initialize(new BaseLevelParams(i, levelState, LevelClick, LevelDown));
            }
        }

        /// <summary>
        /// Gives every level the same supplied state, with the same click and press callbacks as
        /// the other overload.
        /// </summary>
        protected override void InitializeLevels(LevelState levelState)
        {
            for (var i = 0; i < _view.Levels.Count; i++)
            {
                _view.Levels[i].LevelController.Initialize(new BaseLevelParams(i, levelState, LevelClick, LevelDown));
            }
        }

        /// <summary>
        /// Clicks are dropped while the base class reports that level clicks are unavailable.
        /// </summary>
        protected override void LevelClick(int level)
        {
            if (IsLevelClickAvailable)
            {
                EventPublisher.Publish(new LevelClicked(level));
            }
        }
        
        #endregion
    }
}
