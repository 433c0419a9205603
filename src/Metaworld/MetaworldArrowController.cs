/*
 * Places the map arrow over metaworld levels and can animate it forward. UpdateArrow hides the
 * arrow once IsLevelPassed(0, 5, ...) holds. With entry mode None, the arrow sits on the opened
 * level. For any other mode, it is put on the previous level and a move to the opened level is
 * stored. TryToMoveArrow runs that stored move when SceneInitialized arrives. In
 * MoveToNextLevelAndStart mode, the move ends by publishing LevelClicked for the opened level.
 */
using System;
using Map;
using Map.Levels;
using Metaworld.EventHandlers;
using Scenes;

namespace Metaworld
{
	public class MetaworldArrowController : IArrowController, Zenject.IInitializable, IDisposable
	{
		private readonly ILevelsController _levelsController;
		private readonly SceneParamsHolder _sceneParamsHolder;
		private readonly Arrow _arrow;
		private readonly IMetaworldController _metaworldController;
		
		/// <summary>
		/// Pending animated move set by UpdateArrow; null means TryToMoveArrow does nothing.
		/// </summary>
		private Action _moveAction;

		public MetaworldArrowController(ILevelsController levelsController, SceneParamsHolder sceneParamsHolder, Arrow arrow, IMetaworldController metaworldController)
		{
			_levelsController = levelsController;
			_sceneParamsHolder = sceneParamsHolder;
			_arrow = arrow;
			_metaworldController = metaworldController;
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
			if (UserDataHolder.IsLevelPassed(0, 5, _metaworldController.GetLevelTypeForCurrentMetaworld()))
			{
				_arrow.gameObject.SetActive(false);
				return;
			}

			OpenedLevelData metaworldOpenedLevel = UserDataHolder.GetMetaworldOpenedLevel(_metaworldController.GetLevelTypeForCurrentMetaworld());
			MetaworldMapParams metaworldMapParams = _sceneParamsHolder.GetParams<MetaworldMapParams>(_metaworldController.GetCurrentMetaworldSceneId());
			_arrow.gameObject.SetActive(true);

			if (metaworldMapParams.Mode == MetaworldEntryMode.None)
			{
				_arrow.SetToPosition(_levelsController.GetPositionForLevel(metaworldOpenedLevel.OpenedLevel));
				return;
			}

			// Example: with OpenedLevel 3 the arrow starts at level 2 and later moves to level 3.
			_arrow.SetToPosition(_levelsController.GetPositionForLevel(metaworldOpenedLevel.OpenedLevel - 1));
			
			// A callback is only attached in MoveToNextLevelAndStart; other non-None modes just
			// move.
			Action callback = metaworldMapParams.Mode == MetaworldEntryMode.MoveToNextLevelAndStart ? OnArrowMoveComplete : (Action)null;

			// Captures the opened level read above, so the target is fixed when UpdateArrow runs.
			_moveAction = () => _arrow.MoveToPosition(_levelsController.GetPositionForLevel(metaworldOpenedLevel.OpenedLevel), callback);
			// Resets the mode on the params object itself, so a later UpdateArrow reading the same
			// object places the arrow directly.
			metaworldMapParams.Mode = MetaworldEntryMode.None;
		}

		public void TryToMoveArrow()
		{
			_moveAction?.Invoke();
		}

		private void OnArrowMoveComplete()
		{
			// Re-reads the opened level at completion, and the click goes through the normal
			// HandleLevelClick path.
			OpenedLevelData metaworldOpenedLevel = UserDataHolder.GetMetaworldOpenedLevel(_metaworldController.GetLevelTypeForCurrentMetaworld());
			EventPublisher.Publish(new Events.LevelClicked(metaworldOpenedLevel.OpenedLevel));
		}
	}
}
