/*
 * Base rules for spawning special items onto the board, configured by a DropModel. Initialize
 * stores the model and subscribes to the generated-item and used-move signals, and Dispose
 * unsubscribes. In Tiles mode a spawn starts a countdown of Step generated items; in Moves mode,
 * used moves whose count is a multiple of Step add quota that spawns consume, with a per-move cap.
 * CanGenerate combines these with a column mask, a field count limit and a remaining total, and
 * force generation near the end of the moves relaxes several of these checks.
 */
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.ItemsGenerating.Signals;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Models.Tasks;
using Match3.Moves.Signals;
using Models.Roots.Players.Scenes.Match3;
using Models.Roots.Players.Scenes.Match3.Moves;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using UnityEngine;
using Zenject;
using static Utils.Extensions.SignalExtensions;

namespace Match3.Items.DropGenerators
{
    public abstract class DropGenerator
    {
        protected readonly Field _field;
        protected readonly TasksModel _tasksModel;
        protected readonly MovesModel _movesModel;

        private ItemHasBeenGenerated _itemHasBeenGenerated;
        private MoveHasBeenUsed _moveHasBeenUsed;

        /// <summary>
        /// Tiles mode: generated-item signals still to come before the next spawn; set to Step on
        /// each spawn, decremented per signal and never taken below zero.
        /// </summary>
        private int _itemsCountForNextGeneration = 0;
        /// <summary>
        /// Remaining spawns for the level; not decremented while IsInfinity is set.
        /// </summary>
        private int _countToBeGenerated = 0;
        /// <summary>
        /// Moves mode: quota earned from moves and not yet spent; spawns under force generation
        /// skip the check and can push it below zero.
        /// </summary>
        private int _accumulatedCountFromMoves = 0;
        /// <summary>
        /// Moves mode: spawns since the last used move, reset on each MoveHasBeenUsed.
        /// </summary>
        private int _countGeneratedInThisMove = 0;

        private DropModel _data;
        
        public abstract DropGeneratorId DropGeneratorId { get; }
        
        protected abstract ItemId ItemId { get; }

        public DropGenerator(Field field, 
            ItemHasBeenGenerated itemHasBeenGenerated,
            TasksModel tasksModel,
            MoveHasBeenUsed moveHasBeenUsed,
            MovesModel movesModel)
        {
            _field = field;
            _itemHasBeenGenerated = itemHasBeenGenerated;
            _tasksModel = tasksModel;
            _moveHasBeenUsed = moveHasBeenUsed;
            _movesModel = movesModel;
        }

        public abstract IItem TryToGenerate(Coords coords, Vector3 position);

        /// <summary>
        /// True when the model enables it, fewer than 7 moves remain and the remaining moves do not
        /// exceed this kind's count on the field: 5 moves left with 5 on the field is active, with
        /// 4 it is not.
        /// </summary>
        protected bool IsForceGenerationActive => 
            _data.ForceGenerationStep &&
            _movesModel.RemainingMoves < 7 &&
            _movesModel.RemainingMoves <= GetItemsCountOnField();

        /// <summary>
        /// Must run before anything else, because CanGenerate, IsForceGenerationActive and both
        /// signal handlers read _data.
        /// </summary>
        public virtual void Initialize(DropModel data)
        {
            _data = data;
            _countToBeGenerated = _data.CountToBeGenerated;
            
            _itemHasBeenGenerated += OnItemHasBeenGenerated;
            _moveHasBeenUsed += OnMoveHasBeenUsed;
        }

        public virtual void Dispose()
        {
            _itemHasBeenGenerated -= OnItemHasBeenGenerated;
            _moveHasBeenUsed -= OnMoveHasBeenUsed;
        }

        /// <summary>
        /// The item argument is not inspected, so every item reported through the signal counts,
        /// whichever generator made it.
        /// </summary>
        protected virtual void OnItemHasBeenGenerated(IItem item)
        {
            if (_itemsCountForNextGeneration == 0)
                return;
            
            _itemsCountForNextGeneration--;
        }

        protected virtual bool CanGenerate(int column, ItemId itemId)
        {
            // Works on a copy so force generation can open all columns for this one check without
            // changing the model's mask.
            var workingArray = _data.ActiveColumns.Clone() as bool[];
            if (workingArray == null)
                throw new System.Exception("null array copy in drop generator");
            
            var workingMaxCountOnField = _data.MaxCountOnField;
            var forceGeneration = IsForceGenerationActive;
            
            if (forceGeneration)
            {
                // AllColumnsAreActive and UnlimMaxCountOnField take effect only under force
                // generation; the second raises the limit to 999.
                if (_data.AllColumnsAreActive)
                {
                    for (var i = 0; i < workingArray.Length; i++)
                        workingArray[i] = true;
                }

                if (_data.UnlimMaxCountOnField)
                {
                    workingMaxCountOnField = 999;
                }
            }

            // A column outside the mask's range throws here.
            if (!workingArray[column])
                return false;
            
            // Uses the overridable count, so a subclass decides which items count toward the
            // limit.
            if (GetItemsCountOnField() >= workingMaxCountOnField)
                return false;
            
            if (_data.StepType == StepType.Tiles)
            {
                // In Tiles mode, Step other items must drop before the next spawn, unless
                // generation is forced.
                if (!forceGeneration && _itemsCountForNextGeneration > 0)
                    return false;
                
                // The remaining total still applies in Tiles mode under force generation, unless
                // IsInfinity is set.
                if (!_data.IsInfinity)
                    if (_countToBeGenerated <= 0)
                        return false;
            }
            else
            {
                // Without force generation, Moves mode needs earned quota and must stay under the
                // per-move cap; e.g. a cap of 2 allows two spawns between used moves.
                if (!forceGeneration && _accumulatedCountFromMoves <= 0)
                    return false;

                if (!forceGeneration &&  _countGeneratedInThisMove >= _data.CountCanBeGeneratedInOneMove)
                    return false;

                // A completed current task for this item type blocks spawning even under force;
                // with this flag set, the remaining total is not checked at all, even when
                // IsInfinity is false.
                if (_data.StopGenerationIfTaskComplete)
                {
                    var taskId = TaskTypeConverter.ToTaskType(itemId);
                    if (_tasksModel.IsInCurrentTasks(taskId) &&
                        _tasksModel.IsCurrentTaskComplete(taskId))
                    {
                        return false;
                    }
                }
                else if (!_data.IsInfinity)
                {
                    if (_countToBeGenerated <= 0)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Scans every cell and counts the items whose ItemId matches this generator's ItemId.
        /// </summary>
        protected virtual int GetItemsCountOnField()
        {
            var counter = 0;
            Cell cell;

            Cell[,] _cells = _field.Cells;

            var _rowsCount = _cells.GetLength(0);
            var _columnsCount = _cells.GetLength(1);

            for (var i = 0; i < _rowsCount; i++)
            for (var j = 0; j < _columnsCount; j++)
            {
                cell = _cells[i, j];
                if (cell.Item == null) continue;
                if (cell.Item.ItemId == ItemId)
                    counter++;
            }

            return counter;
        }

        /// <summary>
        /// Records one spawn: the remaining total drops unless IsInfinity is set, Tiles mode
        /// restarts the countdown at Step, and Moves mode spends one quota and counts toward the
        /// per-move cap.
        /// </summary>
        protected virtual void UpdateTemporaryDataWhenItemGenerated()
        {
            if (!_data.IsInfinity)
                _countToBeGenerated--;
            
            if (_data.StepType == StepType.Tiles)
            {
                _itemsCountForNextGeneration = _data.Step;
            }

            if (_data.StepType == StepType.Moves)
            {
                _accumulatedCountFromMoves--;
                _countGeneratedInThisMove++;
            }
        }

        /// <summary>
        /// Moves mode only: every used move resets the per-move counter and adds
        /// CountCanBeGeneratedInOneMove when UsedMoves is a multiple of Step; e.g. Step 3 adds
        /// quota after moves 3, 6 and 9. Force generation uses a step of 1, adding quota every
        /// move, and a Step of 0 outside force generation throws DivideByZeroException.
        /// </summary>
        private void OnMoveHasBeenUsed()
        {
            if (_data.StepType == StepType.Moves)
            {
                var step = _data.Step;

                if (IsForceGenerationActive)
                    step = 1;
                
                if (_movesModel.UsedMoves % step == 0)
                {
                    _accumulatedCountFromMoves += _data.CountCanBeGeneratedInOneMove;
                }

                _countGeneratedInThisMove = 0;
            }
        }
    }
}
