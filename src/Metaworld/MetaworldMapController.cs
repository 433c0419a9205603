/*
 * Sets up the metaworld map scene in a fixed order. It subscribes the handlers, computes map-mover
 * limits, initializes the level nodes, updates the arrow and scrolls to the opened level. It then
 * publishes MetaworldInitialized. One second later a coroutine publishes SceneInitialized, which
 * plays any queued arrow move, and opens the tutorial and win windows as needed.
 */
using System.Collections;
using Map;
using Map.Levels;
using Map.MapMoving;
using Metaworld.EventHandlers;
using Metaworld.Events;
using Scenes;
using Scenes.Events;
using UnityEngine;
using Windows;
using IInitializable = Zenject.IInitializable;

namespace Metaworld
{
	public class MetaworldMapController : IMetaworldMapController, IInitializable, System.IDisposable
	{
		private readonly ILevelsController _levelsController;
		private readonly IArrowController _arrowController;
		private readonly IMetaworldController _metaworldController;
		private readonly IWindowsController _windowsController;
		private readonly IMapMover _mapMover;

		public MetaworldMapController(ILevelsController levelsController, IArrowController arrowController, IMetaworldController metaworldController, IWindowsController windowsController, IMapMover mapMover)
		{
			_levelsController = levelsController;
			_arrowController = arrowController;
			_metaworldController = metaworldController;
			_windowsController = windowsController;
			_mapMover = mapMover;
		}
		
		public void Initialize()
		{
			// The subscriptions must exist before MetaworldInitialized is published below, or the
			// inactive windows are never created.
			EventSubscriptions.Add<UpdateMetaworldScene>();
			EventSubscriptions.Add<CreateInactiveWindowsWhenMetaworldInitialized>();
			// Limits are computed before SetupPositionForMapMover moves the map.
			_mapMover.CalculateLimits();
			_levelsController.InitializeLevels(null);
			// Runs after the level nodes are initialized, because the arrow reads level positions
			// from the levels controller.
			_arrowController.UpdateArrow();
			SetupPositionForMapMover();
			EventPublisher.Publish(new MetaworldInitialized());
			CoroutineExtensions.Execute(SceneInitializingCoroutine());
		}

		private IEnumerator SceneInitializingCoroutine()
		{
			// Delays SceneInitialized, and with it the arrow animation and windows, by one second
			// after setup.
			yield return new WaitForSeconds(1f);
			
			EventPublisher.Publish(new SceneInitialized(SceneId.Metaworld));
		
			if(_metaworldController.MetaworldTutorialWindowCompleted == false)
				_windowsController.OpenWindow(WindowType.MetaworldTutorial, null);
			
			if(true == UserDataHolder.IsLevelPassed(0, 5, _metaworldController.GetLevelTypeForCurrentMetaworld()))
				_windowsController.OpenWindow(WindowType.MetaworldWin, null);
		}
		
		public void Dispose()
		{
			EventSubscriptions.Remove<UpdateMetaworldScene>();
			EventSubscriptions.Remove<CreateInactiveWindowsWhenMetaworldInitialized>();
		}
		
		private void SetupPositionForMapMover()
		{
			// The opened level is clamped to 0..5 before looking up the offset: 7 becomes 5 and -1
			// becomes 0.
			float offsetX = _levelsController.GetMapOffsetForLevel(Mathf.Clamp(UserDataHolder.GetMetaworldOpenedLevel(_metaworldController.GetLevelTypeForCurrentMetaworld()).OpenedLevel, 0, 5));
			_mapMover.MoveToPosition(offsetX);
		}
	}
}
