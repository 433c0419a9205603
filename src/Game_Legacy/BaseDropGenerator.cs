/*
 * Decides whether a special item may drop into a given column, and tracks the pacing counters that
 * limit how often it may. The subclasses shown call CanGenerate from TryToGenerate, and call
 * UpdateTemporaryDataWhenItemGenerated only when that check passes. There are two pacing modes. In
 * the Items step mode, a countdown is reduced by every OnItemGenerated event from the items
 * generator. In the Moves step mode, credits are added by the moves-decreased signal. Initialize
 * must run before anything else, because _data is read everywhere, and Dispose detaches the two
 * handlers that Initialize attached. A force-generation mode near the end of the level relaxes the
 * column, cap and pacing limits.
 */
using Game_Legacy.GameField;
using Game_Legacy.Moves;
using Game_Legacy.Moves.Signals;
using Game_Legacy.Tasks;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Models.Tasks;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using UnityEngine;

namespace Game_Legacy
{
    public abstract class BaseDropGenerator
    {
        protected readonly IItemsGenerator _itemsGenerator;
        protected readonly IField _field;
        protected readonly IItemsPool _itemsPool;
        private readonly ITasksManager _tasksManager;
        private MovesDecreasedSignal _movesDecreasedSignal;
        private readonly IMovesController _movesController;

        /// <summary>
        /// Items mode only: how many other generated items must still pass before the next drop. It
        /// is set to Step after each drop and counted down by OnItemGenerated.
        /// </summary>
        private int _itemsCountForNextGeneration;
        /// <summary>
        /// Remaining drops in the level's quota. It is ignored when IsInfinity is set.
        /// </summary>
        private int _countToBeGenerated;
        /// <summary>
        /// Moves mode credits: each drop spends one, and OnMovesDecreased adds
        /// CountCanBeGeneratedInOneMove every Step moves.
        /// </summary>
        private int _accumulatedCountFromMoves;
        /// <summary>
        /// Drops made since the last moves signal, compared against CountCanBeGeneratedInOneMove.
        /// </summary>
        private int _countGeneratedInThisMove;
        private DropModel _data;

        public abstract DropGeneratorType DropGeneratorType { get; }
        protected abstract ItemId ItemId { get; }

        public BaseDropGenerator(IItemsGenerator itemsGenerator,
            IField field,
            IItemsPool itemsPool,
            ITasksManager tasksManager,
            MovesDecreasedSignal movesDecreasedSignal,
            IMovesController movesController)
        {
            _itemsGenerator = itemsGenerator;
            _field = field;
            _itemsPool = itemsPool;
            _tasksManager = tasksManager;
            _movesDecreasedSignal = movesDecreasedSignal;
            _movesController = movesController;
        }

        /// <summary>
        /// Rescans the field on every read. Example: with ForceGenerationStep on, 5 moves left and
        /// 5 of this item on the field, it is active; with 4 on the field it is not; with 7 moves
        /// left it is never active.
        /// </summary>
        protected bool IsForceGenerationActive => 
            _data.ForceGenerationStep && 
            _movesController.RemainingMoves < 7 && 
            _movesController.RemainingMoves <= GetItemsCountOnField();

        /// <summary>
        /// Only the quota is loaded from the model here; the step counters keep whatever values
        /// they already hold.
        /// </summary>
        public virtual void Initialize(DropModel data)
        {
            _data = data;
            _countToBeGenerated = _data.CountToBeGenerated;

            _itemsGenerator.OnItemGenerated += OnItemGenerated;
            _movesDecreasedSignal += OnMovesDecreased;
        }

        public virtual void Dispose()
        {
            _itemsGenerator.OnItemGenerated -= OnItemGenerated;
            _movesDecreasedSignal -= OnMovesDecreased;
        }

        public abstract BaseItem TryToGenerate(Coords coords, Vector3 position);

        protected virtual void OnItemGenerated(BaseItem item)
        {
            // Floors the countdown at zero, so items generated while no step is pending do not
            // push it negative.
            if (_itemsCountForNextGeneration == 0)
            {
                return;
            }

            _itemsCountForNextGeneration--;
        }

        /// <summary>
        /// Checks run in order: column, then field cap, then mode-specific pacing. itemId is used
        /// only for the task lookup.
        /// </summary>
        protected virtual bool CanGenerate(int column, ItemId itemId)
        {
            // Works on a copy so that force mode can switch every column on without changing the
            // model's own array.
            bool[] activeColumns = _data.ActiveColumns.Clone() as bool[];
            int maxCountOnField = _data.MaxCountOnField;

            bool isForceGenerationActive = IsForceGenerationActive;

            if (isForceGenerationActive)
            {
                if (_data.AllColumnsAreActive)
                {
                    for (int i = 0; i < activeColumns.Length; i++)
                    {
                        activeColumns[i] = true;
                    }
                }

                if (_data.UnlimMaxCountOnField)
                {
                    // Force mode with UnlimMaxCountOnField raises the cap to 999 for this check
                    // only.
                    maxCountOnField = 999;
                }
            }

            // The column must be a valid index into ActiveColumns; an out-of-range value throws
            // IndexOutOfRangeException.
            if (!activeColumns[column])
            {
                return false;
            }
            
            if (GetItemsCountOnField() >= maxCountOnField)
            {
                return false;
            }

            if (_data.StepType == StepType.Items)
            {
                // Force mode skips the step countdown, but the finite quota below still applies.
                if (!isForceGenerationActive && _itemsCountForNextGeneration > 0)
                {
                    return false;
                }

                if (!_data.IsInfinity && _countToBeGenerated <= 0)
                {
                    return false;
                }
            }
            else
            {
                // Force mode skips both the credit check and the per-move limit.
                if (!isForceGenerationActive && _accumulatedCountFromMoves <= 0)
                {
                    return false;
                }

                if (!isForceGenerationActive && _countGeneratedInThisMove >= _data.CountCanBeGeneratedInOneMove)
                {
                    return false;
                }

                // With this flag set, the quota check is replaced by task completion. Drops
                // continue past CountToBeGenerated until the matching task is complete, and an
                // item that is in no task is never stopped by this check.
                if (_data.StopGenerationIfTaskComplete)
                {
                    var taskId = TaskTypeConverter.ToTaskType(itemId);

                    if (_tasksManager.IsInTask(taskId) && _tasksManager.IsTaskComplete(taskId))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!_data.IsInfinity && _countToBeGenerated <= 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Counts cells whose item has this generator's ItemId. This count feeds both the
        /// MaxCountOnField cap and IsForceGenerationActive.
        /// </summary>
        protected virtual int GetItemsCountOnField()
        {
            var count = 0;

            var cells = _field.Cells;
            var rows = cells.GetLength(0);
            var columns = cells.GetLength(1);

            for (var row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    var cell = cells[row, column];

                    if (cell.Item != null && cell.Item.ItemId == ItemId)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Must follow a passed CanGenerate. Example: with Items mode and Step 3, the next three
        /// OnItemGenerated events must arrive before another drop.
        /// </summary>
        protected virtual void UpdateTemporaryDataWhenItemGenerated()
        {
            if (!_data.IsInfinity)
            {
                _countToBeGenerated--;
            }

            if (_data.StepType == StepType.Items)
            {
                _itemsCountForNextGeneration = _data.Step;
            }

            if (_data.StepType == StepType.Moves)
            {
                // Forced drops skip the credit check, so this can fall below zero; later moves
                // then add back to it before normal drops can resume.
                _accumulatedCountFromMoves--;
                _countGeneratedInThisMove++;
            }
        }

        /// <summary>
        /// Example: with Step 2 and one drop per move, used moves 1 and 3 add nothing, while 2 and
        /// 4 add one credit each. Force mode uses step 1, so every move adds credit. A Step of 0
        /// makes the modulo throw DivideByZeroException.
        /// </summary>
        private void OnMovesDecreased(int usedMoves)
        {
            if (_data.StepType == StepType.Moves)
            {
                int step = _data.Step;

                if (IsForceGenerationActive)
                {
                    step = 1;
                }

                if (usedMoves % step == 0)
                {
                    _accumulatedCountFromMoves += _data.CountCanBeGeneratedInOneMove;
                }

                // Every moves signal starts a new per-move allowance, whether or not credit was
                // added.
                _countGeneratedInThisMove = 0;
            }
        }
    }
}
