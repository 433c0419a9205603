/*
 * Places a bug item on one fixed cell of the field, replacing the tile or bomb there, once enough
 * tiles have been destroyed since the last bug. Initialize subscribes to tile destruction and must
 * run before TryToGenerate. TryToGenerate asks CanGenerate, then counts down the remaining
 * allowance and swaps the cell's item for a pooled bug. Dispose removes the subscription.
 */
namespace Mitaro.TreasureHunters.Game
{
    using System.Linq;
    using Task;
    using Field;
    using Damage;
    using UnityEngine;

    public class BugGenerator : BaseGenerator
    {
        public override GeneratorType GeneratorType => GeneratorType.Bug;

        private readonly IItemsPool _itemsPool;
        private readonly IFieldModel _fieldModel;
        private readonly ITaskController _taskController;
        private readonly IDamageController _damageController;

        private BugGeneratorData _data;
        /// <summary>
        /// Tiles destroyed since the last generated bug; reset to zero on each successful
        /// generation.
        /// </summary>
        private int _destroyedItemsCount = 0;
        private int _itemsLeft;
        
        public BugGenerator(IItemsPool itemsPool, IFieldModel fieldModel, ITaskController taskController, IDamageController damageController)
        {
            this._itemsPool = itemsPool;
            this._fieldModel = fieldModel;
            this._taskController = taskController;
            this._damageController = damageController;
        }

        public override void Initialize(BaseGeneratorData data)
        {
            this._damageController.OnItemDestroyed += this.OnItemDestroyed;
            // Data of any other type gives null here, and reading MaxCount then throws.
            this._data = data as BugGeneratorData;
            this._itemsLeft = this._data.MaxCount;
        }

        public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
        {
            if (this.CanGenerate() == false)
            {
                return null;
            }

            this._destroyedItemsCount = 0;
            this._itemsLeft--;
            var cell = this._fieldModel.GetCell(this._data.Coords);
            // The replaced item is checked against the tasks before it returns to the pool, so it
            // can still count toward them.
            this._taskController.CheckTasksForItem(cell.Item);
            this._itemsPool.ReleaseItem(cell.Item);

            var bugData = new BugData();
            var bug = this._itemsPool.GetItem(ItemType.Bug, bugData, this._data.Coords, ItemInitializationType.AtRuntime);
            this._fieldModel.AddAsItem(bug, this._data.Coords);

            return bug;
        }

        public override void Dispose()
        {
            base.Dispose();
            this._damageController.OnItemDestroyed -= this.OnItemDestroyed;
        }

        private void OnItemDestroyed(BaseItem item)
        {
            if (item.ItemType != ItemType.Tile)
            {
                return;
            }

            this._destroyedItemsCount++;
        }

        private bool CanGenerate()
        {
            // Three gates must all hold: fewer bugs on the field than MaxCountOnField, where zero
            // means no limit; allowance left unless the count is infinite; and at least Step tiles
            // destroyed. With Step 3, the third destroyed tile opens the gate.
            var generationConditions =
                (this.GetBugsCountOnField() < this._data.MaxCountOnField || this._data.MaxCountOnField == 0) && 
                (this._itemsLeft > 0 || this._data.IsInfinityCount)
                && !(this._destroyedItemsCount < this._data.Step);

            var cell = this._fieldModel.GetCell(this._data.Coords);

            // The target cell must hold an item that is a tile or a bomb and must not be covered
            // by blockers.
            if (cell.Item == null || cell.IsUnderBlockers()
                || cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Bomb)
            {
                generationConditions = false;
            }

            // Only the first bug task is read; at quantity zero it counts as complete and blocks
            // generation when the data asks to stop.
            var bugTarget = this._taskController.CurrentTargets.FirstOrDefault(c => c.Type == TaskType.Bug);

            if(bugTarget != null)
            {
                var isTaskComplete = bugTarget.Quantity == 0;

                if(isTaskComplete && this._data.StopGenerateIfTaskComplete)
                {
                    generationConditions = false;
                }
            }

            
            return  generationConditions;
        }
        
        private int GetBugsCountOnField()
        {
            var count = 0;
            
            var cells = this._fieldModel.Cells;
            var x = cells.GetLength(0);
            var y = cells.GetLength(1);

            for (var i = 0; i < x; i++)
            {
                for (var j = 0; j < y; j++)
                {
                    var cell = cells[i, j];

                    if (cell.Item == null)
                    {
                        continue;
                    }
                
                    var item = cell.Item;

                    var isActiveBug = item.ItemType == ItemType.Bug;

                    if (isActiveBug)
                    {
                        count++;
                    }
                }
            }

            return count;
        }
    }
}
