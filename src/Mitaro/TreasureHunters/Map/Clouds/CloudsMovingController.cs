/*
 * Adds the SwitchSeason handler to the event subscriptions for as long as the container keeps this
 * controller. UpdateMapMover scrolls the map to a level chosen from the opened progress and the
 * last played level.
 */
using System;
using Mitaro.TreasureHunters.Map.Levels;
using Mitaro.TreasureHunters.Map.MapMoving;
using Mitaro.TreasureHunters.Scenes;
using Zenject;

namespace Mitaro.TreasureHunters.Map.Clouds
{
	public class CloudsMovingController : IInitializable, IDisposable
	{
		private readonly IMapModel _mapModel;
		private readonly SceneParamsRepository _sceneParamsRepository;
		private readonly ILevelsController _levelsController;
		private readonly IMapMover _mapMover;

		public CloudsMovingController(IMapModel mapModel, SceneParamsRepository sceneParamsRepository, ILevelsController levelsController, IMapMover mapMover)
		{
			_mapModel = mapModel;
			_sceneParamsRepository = sceneParamsRepository;
			_levelsController = levelsController;
			_mapMover = mapMover;
		}

		public void Initialize()
		{
			EventSubscriptions.Add<EventHandlers.SwitchSeason>();
		}

		public void Dispose()
		{
			EventSubscriptions.Remove<EventHandlers.SwitchSeason>();
		}

		public void UpdateMapMover()
		{
			var openedState = UserDataHolder.GetOpenedLevel();
			var mapParams = _sceneParamsRepository.GetParams<MapParams>(SceneId.Map);
			float offset = 0;
			int level = 0;

			// When nothing was played, seasons before the opened one fall back to level 20 and the
			// opened season falls back to the opened level. Later seasons keep level 0. Example:
			// in the opened season with opened level 7, the map scrolls to level 7's offset.
			if (_mapModel.CurrentSeason < openedState.OpenedSeason)
			{
				level = mapParams.LastPlayedLevel == null ? 20 : mapParams.LastPlayedLevel.Level;
			}
			else if (_mapModel.CurrentSeason == openedState.OpenedSeason)
			{
				level = mapParams.LastPlayedLevel == null ? openedState.OpenedLevel : mapParams.LastPlayedLevel.Level;
			}

			offset = _levelsController.GetMapOffsetForLevel(level);
			_mapMover.MoveToPosition(offset);
		}
	}
}
