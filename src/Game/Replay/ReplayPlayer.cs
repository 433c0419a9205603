/*
 * Replays a recorded game by feeding stored player actions back into the field. Initialize
 * subscribes a handler, decompresses the stored replay, reseeds GameRandom from it and queues the
 * parsed actions in the shared ReplayModel. Tick does nothing until Play sets the started flag.
 * After that, on each frame where input control is available, it takes the oldest queued action
 * and re-issues it, either as two item clicks for a swap or as a bonus selection and use.
 */
using Game.Bonuses;
using Game.Field;
using Game.Field.Events;
using Game.Replay.EventHandlers;
using JsonObject;
using Windows.BuyBonus;
using Zenject;

namespace Game.Replay {
    public class ReplayPlayer : IInitializable, System.IDisposable, IReplayPlayer, ITickable {
        
        private readonly ReplayModel _replayModel;
        private readonly InputController _inputController;
        private readonly IFieldModel _fieldModel;
        private readonly IGameBonusesController _gameBonusesController;
        private readonly FieldController _fieldController;

        /// <summary>
        /// Set only by Play, so no recorded action is replayed before Play is called.
        /// </summary>
        private bool _isFieldInitialized;


        public ReplayPlayer(
            ReplayModel replayModel,
            InputController inputController,
            IFieldModel fieldModel,
            IGameBonusesController gameBonusesController,
            FieldController fieldController) {
            _replayModel = replayModel;
            _inputController = inputController;
            _fieldModel = fieldModel;
            _gameBonusesController = gameBonusesController;
            _fieldController = fieldController;
        }

        
        public void Initialize () {
            EventSubscriptions.Add<StartReplayWhenFieldInitialized>();
            // Parsing here fills the action queue and also reseeds GameRandom from the recorded
            // seed.
            ReadActions(StringCompressor.Decompress(ReplayDatabase.Data.Replay));
        }


        public void Dispose() =>
            EventSubscriptions.Remove<StartReplayWhenFieldInitialized>();

        
        public void Tick () {
            if (!_isFieldInitialized) {
                return;
            }
            
            // At most one action is replayed per frame, and only while input is available, so each
            // action waits until the field would accept a player move.
            if (!_inputController.IsControlAvailable) {
                return;
            }

            if (_replayModel.Actions.Count == 0) {
                return;
            }

            // Actions are consumed first in, first out: the oldest is read and then removed from
            // the front of the list.
            Action action = _replayModel.Actions[0];

            _replayModel.Actions.RemoveAt(0);
            switch (action.ActionType) {
                case ActionType.ItemClick:
                var swapAction = action as SwapAction;
                // A swap is replayed as two clicks, first on the item at the first recorded cell
                // and then on the item at the second.
                EventPublisher.Publish (new SelectableItemClick(_fieldModel.GetCell(swapAction.FirstCoords).Item));
                EventPublisher.Publish (new SelectableItemClick(_fieldModel.GetCell(swapAction.SecondCoords).Item));
                break;
                case ActionType.Bonus:
                var bonusAction = action as BonusAction;
                _gameBonusesController.SelectBonus(bonusAction.BonusType);
                // FindCombinationsOrMoveItems is passed as the continuation, so the field resolves
                // after the bonus exactly as it does after a live bonus use.
                _gameBonusesController.UseBonusOnItem(
                    _fieldModel.GetCell(bonusAction.Coords).Item,
                    _fieldController.FindCombinationsOrMoveItems,
                        UseBonusCallReason.Default);
                break;
            }

        }


        public void Play() => _isFieldInitialized = true;
        


        private void ReadActions (string jsonString) {
            var data = new JSON(jsonString);
            // The seed is read from "random_seed", the same key ReplaySaver writes, so generation
            // during the replay follows the recorded run.
            GameRandom.InitRandom(data.ToInt("random_seed"));
            JSON[] actions = data.ToArray<JSON>("actions");
            foreach (var action in actions) {
                var actionType = (ActionType) action.ToInt("action_type");
                switch (actionType) {
                    case ActionType.ItemClick:
                        _replayModel.Actions.Add(new SwapAction(action));
                        break;
                    case ActionType.Bonus:
                        _replayModel.Actions.Add(new BonusAction(action));
                        break;
                    // Action types other than swap and bonus are logged and skipped instead of
                    // being queued.
                    default:
                        Log.Info("No implementation for " + actionType);
                        continue;
                }
            }
        }

    }
}
