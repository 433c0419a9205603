/*
 * Records replay actions in the shared ReplayModel and turns them, with the game level settings
 * and the random seed, into one JSON string. Initialize and Dispose add and remove the
 * AddSwapAction and AddBonusAction event subscriptions. AddAction appends an action and marks the
 * cache dirty. GetSerializedActions rebuilds the JSON only when the cache is dirty or empty, so
 * repeated calls with no new actions return the same string.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Replay.EventHandlers;
using Mitaro.TreasureHunters.Scenes;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Replay
{
	public class ReplaySaver : IInitializable, System.IDisposable, IReplaySaver
	{
		private readonly ReplayModel _replayModel;
		private readonly SceneParamsRepository _sceneParamsRepository;
		private string _cachedSerializedJson;
		/// <summary>
		/// Starts true so the first GetSerializedActions call always builds the JSON.
		/// </summary>
		private bool _isDirty = true;

		public ReplaySaver(ReplayModel replayModel, SceneParamsRepository sceneParamsRepository)
		{
			_replayModel = replayModel;
			_sceneParamsRepository = sceneParamsRepository;
		}

		public void Initialize()
		{
			EventSubscriptions.Add<AddSwapAction>();
			EventSubscriptions.Add<AddBonusAction>();
		}

		public void Dispose()
		{
			EventSubscriptions.Remove<AddSwapAction>();
			EventSubscriptions.Remove<AddBonusAction>();
		}

		public void AddAction<T>(T action) where T : Action
		{
			_replayModel.Actions.Add(action);
			_isDirty = true;
		}

		public string GetSerializedActions()
		{
			// Level type, season, level and GameRandom.Seed are read only during a rebuild, so a
			// later change to any of them alone does not refresh the cached string.
			if (_isDirty || string.IsNullOrEmpty(_cachedSerializedJson))
			{
				var jsonObject = new JsonObject.JSON();
				var gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
				jsonObject.fields.Add("level_type", (int)gameParams.LevelType);
				jsonObject.fields.Add("season", gameParams.Season);
				jsonObject.fields.Add("level", gameParams.Level);
				jsonObject.fields.Add("random_seed", GameRandom.Seed);
				// Actions are written in list order, so the "actions" array keeps the order of the
				// AddAction calls.
				var jsonActions = new JsonObject.JSON[_replayModel.Actions.Count];
				for (var i = 0; i < _replayModel.Actions.Count; i++)
				{
					jsonActions[i] = _replayModel.Actions[i].ToJson();
				}
				jsonObject.fields.Add("actions", jsonActions);
				_cachedSerializedJson = jsonObject.serialized;
				_isDirty = false;
			}
			return _cachedSerializedJson;
		}
	}
}
