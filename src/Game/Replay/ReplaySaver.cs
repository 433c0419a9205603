/*
 * Records the player's actions into the shared ReplayModel and serializes them as a JSON string.
 * The string also carries the level type, season, level and the GameRandom seed. Initialize and
 * Dispose subscribe and unsubscribe the handlers for swap and bonus actions. The serialized result
 * is cached until AddAction marks it dirty.
 */
using System.Collections.Generic;
using Game.Replay.EventHandlers;
using JsonObject;
using Scenes;
using Zenject;

namespace Game.Replay {
    public class ReplaySaver : IInitializable, System.IDisposable, IReplaySaver {
        private readonly ReplayModel _replayModel;
        private readonly SceneParamsHolder _sceneParamsHolder;
        private string _cachedSerializedJson;
        /// <summary>
        /// Starts true so that the first call to GetSerializedActions always builds the JSON.
        /// </summary>
        private bool _isDirty = true;

        public ReplaySaver(
            ReplayModel replayModel,
            SceneParamsHolder sceneParamsHolder) {
            _replayModel = replayModel;
            _sceneParamsHolder = sceneParamsHolder;
        }


        public void Initialize() {
            EventSubscriptions.Add<AddSwapAction>();
            EventSubscriptions.Add<AddBonusAction>();
        }


        public void Dispose() {
            EventSubscriptions.Remove<AddSwapAction>();
            EventSubscriptions.Remove<AddBonusAction>();
        }


        public void AddAction<T>(T action) where T : Action {
            _replayModel.Actions.Add(action);
            _isDirty = true;
        }


        public string GetSerializedActions() {
            // The JSON is rebuilt when a new action has arrived or when nothing has been cached
            // yet. Otherwise the earlier string is returned unchanged.
            if (_isDirty || string.IsNullOrEmpty(_cachedSerializedJson)) {
                var data = new JSON();
                var gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
                data.fields.Add ("level_type", (int) gameParams.LevelType);
                data.fields.Add ("season", gameParams.Season);
                data.fields.Add ("level", gameParams.Level);
                // The seed is stored under "random_seed", which ReplayPlayer reads to reinitialize
                // GameRandom before replaying.
                data.fields.Add ("random_seed", GameRandom.Seed);
                var actionsJson = new JSON[_replayModel.Actions.Count];
                for (int i = 0; i < _replayModel.Actions.Count; i++) {
                    actionsJson[i] = _replayModel.Actions[i].ToJson();
                }
                data.fields.Add ("actions", actionsJson);
                _cachedSerializedJson = data.serialized;
                _isDirty = false;
            }

            return _cachedSerializedJson;
        }

    }
}
