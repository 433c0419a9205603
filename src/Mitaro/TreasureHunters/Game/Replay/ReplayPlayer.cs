/*
 * Plays back a recorded game. Initialize subscribes the field-initialized handler, decompresses
 * the replay from ReplayDatabase, reseeds GameRandom with the recorded seed and queues the actions
 * in ReplayModel. After Play, each Tick takes at most one action from the front of the queue, and
 * only while input control is available. A swap is performed as two item clicks, and a bonus by
 * selecting it and using it on an item.
 */
using System;
using Mitaro.TreasureHunters.Game.Bonuses;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Replay.EventHandlers;
using Mitaro.TreasureHunters.Windows.BuyBonus;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Replay
{
    public class ReplayPlayer : IInitializable, IDisposable, IReplayPlayer, ITickable
    {
        private readonly ReplayModel _replayModel;
        private readonly InputController _inputController;
        private readonly Field.IFieldModel _fieldModel;
        private readonly IGameBonusesController _gameBonusesController;
        private readonly Field.FieldController _fieldController;

        /// <summary>
        /// Set only by Play; until then Tick does nothing, so no action runs before the field
        /// exists.
        /// </summary>
        private bool _isFieldInitialized;

        public ReplayPlayer(ReplayModel replayModel, InputController inputController,
            Field.IFieldModel fieldModel, IGameBonusesController gameBonusesController,
            Field.FieldController fieldController)
        {
            _replayModel = replayModel;
            _inputController = inputController;
            _fieldModel = fieldModel;
            _gameBonusesController = gameBonusesController;
            _fieldController = fieldController;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<StartReplayWhenFieldInitialized>();

            ReadActions(StringCompressor.Decompress(ReplayDatabase.Data.Replay));
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<StartReplayWhenFieldInitialized>();
        }

        public void Tick()
        {
            if (!_isFieldInitialized) return;

            if (!_inputController.IsControlAvailable) return;

            if (_replayModel.Actions.Count == 0) return;

            // Action here is this namespace's replay Action, not System.Action, because enclosing
            // namespace members are found before names from the using directives.
            Action action = _replayModel.Actions[0];
            _replayModel.Actions.RemoveAt(0);

            switch (action.ActionType)
            {
                case ActionType.ItemClick:
                    // Swap actions are stored under ItemClick and replayed as clicks on the item
                    // in the first cell, then the item in the second.
                    var swapAction = action as SwapAction;
                    EventPublisher.Publish(new SelectableItemClick(_fieldModel.GetCell(swapAction.FirstCoords).Item));
                    EventPublisher.Publish(new SelectableItemClick(_fieldModel.GetCell(swapAction.SecondCoords).Item));
                    break;
                case ActionType.Bonus:
                    var bonusAction = action as BonusAction;
                    _gameBonusesController.SelectBonus(bonusAction.BonusType);
                    // The bonus goes to whatever item now occupies the recorded cell, with
                    // FindCombinationsOrMoveItems passed as the follow-up.
                    _gameBonusesController.UseBonusOnItem(_fieldModel.GetCell(bonusAction.Coords).Item,
                        _fieldController.FindCombinationsOrMoveItems, UseBonusCallReason.Default);
                    break;
            }
        }

        public void Play()
        {
            _isFieldInitialized = true;
        }

        private void ReadActions(string jsonString)
        {
            var mainJson = new JsonObject.JSON(jsonString);
            // The recorded seed replaces the TickCount seed set by GameRandom.Initialize, so
            // random choices repeat those of the recording. If GameRandom initialized after this
            // call, the replay seed would be overwritten.
            GameRandom.InitRandom(mainJson.ToInt("random_seed"));

            JsonObject.JSON[] jsonArray = mainJson.ToArray<JsonObject.JSON>("actions");
            foreach (JsonObject.JSON json in jsonArray)
            {
                var actionType = (ActionType) json.ToInt("action_type");
                switch (actionType)
                {
                    case ActionType.ItemClick:
                        _replayModel.Actions.Add(new SwapAction(json));
                        break;
                    case ActionType.Bonus:
                        _replayModel.Actions.Add(new BonusAction(json));
                        break;
                    default:
                        // Types other than ItemClick and Bonus are only logged, so the queue can
                        // be shorter than the recording.
                        Log.Info("No implementation for " + actionType, LogContext.Default);
                        break;
                }
            }
        }
    }
}
