/*
 * Sets up the metaworld map scene. Initialize registers the expiry and window-creation handlers,
 * computes the map scroll limits and builds the level markers. It then places the arrow, scrolls
 * the map to the opened level, and publishes MetaworldInitialized so the inactive windows get
 * created. One second later a coroutine publishes SceneInitialized, which lets any stored arrow
 * move run, and opens the tutorial and win windows when they apply.
 */
using System.Collections;
using Mitaro.TreasureHunters.Leaderboards;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Map.MapMoving;
using Mitaro.TreasureHunters.Map.Levels;
using Mitaro.TreasureHunters.Game;

namespace Mitaro.TreasureHunters.Metaworld {
    
    using UnityEngine;
    using Events;
    using Scenes;
    using Scenes.Events;
    using Metaworld.EventHandlers;
    using GPG;
    using Zenject;
    using Windows;

    public class MetaworldMapController : IMetaworldMapController
    {
	    #region Fields

	    private readonly ILevelsController _levelsController;
	    private readonly IArrowController _arrowController;
	    private readonly IMetaworldController _metaworldController;
	    private readonly IWindowsController _windowsController;
	    private readonly IMapMover _mapMover;
	    
	    #endregion

	    public MetaworldMapController(ILevelsController levelsController, IArrowController arrowController, 
		    IMetaworldController metaworldController, IWindowsController windowsController, 
		    IMapMover mapMover)
	    {
		    _levelsController = levelsController;
		    _arrowController = arrowController;
		    _metaworldController = metaworldController;
		    _windowsController = windowsController;
		    _mapMover = mapMover;
	    }
	    
	    #region IInitializable

	    public void Initialize()
	    {
		    // The handlers are registered before MetaworldInitialized is published below;
		    // otherwise CreateInactiveWindowsWhenMetaworldInitialized would not receive that
		    // event.
		    EventSubscriptions.Add<UpdateMetaworldScene>();
		    EventSubscriptions.Add<CreateInactiveWindowsWhenMetaworldInitialized>();
		    
		    _mapMover.CalculateLimits();
		    
		    _levelsController.InitializeLevels(null);
		    
		    _arrowController.UpdateArrow();
		    SetupPositionForMapMover();

		    EventPublisher.Publish(new MetaworldInitialized());
		    
		    // The coroutine runs through CoroutineExtensions because this controller is a plain
		    // class, not a MonoBehaviour.
		    CoroutineExtensions.Execute(SceneInitializingCoroutine());
	    }

		private IEnumerator SceneInitializingCoroutine()
		{
			yield return new WaitForSeconds(1f);
			
			EventPublisher.Publish(new SceneInitialized(SceneId.Metaworld));

			if (!_metaworldController.MetaworldTutorialWindowCompleted)
			{
				_windowsController.OpenWindow(WindowType.MetaworldTutorial, null);
			}

			if (UserDataHolder.IsLevelPassed(0, 5, _metaworldController.GetLevelTypeForCurrentMetaworld()))
			{
				_windowsController.OpenWindow(WindowType.MetaworldWin, null);
			}
		}

		#endregion

		#region IDisposable

		public void Dispose()
	    {
		    EventSubscriptions.Remove<UpdateMetaworldScene>();
		    EventSubscriptions.Remove<CreateInactiveWindowsWhenMetaworldInitialized>();
	    }
	    
	    #endregion
	    
	    #region Private methods
	    
	    /// <summary>
	    /// The opened level is clamped to 0..5 before the offset lookup. For example, an opened
	    /// level of 7 scrolls to level 5's offset, and -1 scrolls to level 0's.
	    /// </summary>
	    private void SetupPositionForMapMover()
	    {
		    var mapOffsetForLevel = _levelsController.GetMapOffsetForLevel(
			    Mathf.Clamp(UserDataHolder.GetMetaworldOpenedLevel(_metaworldController.GetLevelTypeForCurrentMetaworld()).OpenedLevel, 
				    0, 5));
		    
		    _mapMover.MoveToPosition(mapOffsetForLevel);
	    }

	    #endregion
    }
}
