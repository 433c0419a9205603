/*
 * Spawns owls at one fixed cell, replacing the tile or bomb there, under limits read from
 * OwlGeneratorData. Initialize stores the data, sets the remaining-owl budget and subscribes to
 * item-destroyed notifications, which count destroyed tiles; Dispose unsubscribes. Each
 * TryToGenerate asks CanGenerate first. On success it resets the tile count, spends one from the
 * budget, checks tasks for the replaced item, returns that item to the pool and places a new
 * randomly colored owl. Initialize must run before TryToGenerate, which reads _data.
 */
using Mitaro.TreasureHunters.Game.Damage;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Task;
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game
{
    public class OwlGenerator : BaseGenerator
    {
        private readonly IItemsPool _itemsPool;
        private readonly IFieldModel _fieldModel;
        private readonly ITaskController _taskController;
        private readonly IDamageController _damageController;
        private OwlGeneratorData _data;
        /// <summary>
        /// Counts tiles destroyed since the last spawn, for comparison with Step.
        /// </summary>
        private int _destroyedItemsCount;
        /// <summary>
        /// Starts at MaxCount and drops by one per spawn, even when IsInfinityCount is set;
        /// CanGenerate ignores it in that case.
        /// </summary>
        private int _itemsLeft;

        public OwlGenerator(IItemsPool itemsPool, IFieldModel fieldModel, ITaskController taskController, IDamageController damageController)
        {
            _itemsPool = itemsPool;
            _fieldModel = fieldModel;
            _taskController = taskController;
            _damageController = damageController;
        }

        public override GeneratorType GeneratorType
        {
            get { return Game.GeneratorType.Owl; }
        }

        public override void Initialize(BaseGeneratorData data)
        {
            _damageController.OnItemDestroyed += OnItemDestroyed;
            _data = data as OwlGeneratorData;
            _itemsLeft = _data.MaxCount;
        }

        public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
        {
            if (!CanGenerate())
                return null;

            _destroyedItemsCount = 0;
            _itemsLeft--;
            Cell cell = _fieldModel.GetCell(_data.Coords);
            // Tasks are checked for the outgoing item before it is released to the pool and the
            // new owl takes its cell.
            _taskController.CheckTasksForItem(cell.Item);
            _itemsPool.ReleaseItem(cell.Item);
            OwlData data = new OwlData(_data.GetRandomizedColor());
            BaseItem item = _itemsPool.GetItem(ItemType.Owl, data, _data.Coords, ItemInitializationType.AtRuntime);
            _fieldModel.AddAsItem(item, _data.Coords);
            return item;
        }

        public override void Dispose()
        {
            base.Dispose();
            _damageController.OnItemDestroyed -= OnItemDestroyed;
        }

        private void OnItemDestroyed(BaseItem item)
        {
            if (item.ItemType != ItemType.Tile)
                return;
            _destroyedItemsCount++;
        }

        private bool CanGenerate()
        {
            // Example: MaxCountOnField 2 with one Simple owl present, 3 owls left, Step 5 and 5
            // tiles destroyed gives true. MaxCountOnField 0 removes the on-field cap.
            bool canGenerate = (GetOwlsCountOnField() < _data.MaxCountOnField || _data.MaxCountOnField == 0) && (_itemsLeft > 0 || _data.IsInfinityCount) && _destroyedItemsCount >= _data.Step;
            Cell cell = _fieldModel.GetCell(_data.Coords);
            if (cell.Item == null || cell.IsUnderBlockers() || (cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Bomb))
                canGenerate = false;
            // If the level has owl targets and every one has Quantity 0 or less,
            // StopGenerateIfTaskComplete turns generation off. With no owl targets this check does
            // nothing.
            List<LevelTarget> targetList = _taskController.CurrentTargets.FindAll(c => c.Type == TaskType.Owl);
            if (targetList.Count > 0)
            {
                bool allComplete = true;
                foreach (LevelTarget target in targetList)
                {
                    if (target.Quantity > 0)
                        allComplete = false;
                }
                if (allComplete && _data.StopGenerateIfTaskComplete)
                    canGenerate = false;
            }
            return canGenerate;
        }

        private int GetOwlsCountOnField()
        {
            int counter = 0;
            Cell[,] cells = _fieldModel.Cells;
            int fieldSizeX = cells.GetLength(0);
            int fieldSizeY = cells.GetLength(1);
            for (int x = 0; x < fieldSizeX; x++)
            {
                for (int y = 0; y < fieldSizeY; y++)
                {
                    Cell cell = cells[x, y];
                    // Only owls still of SuperType.Simple count toward MaxCountOnField.
                    if (cell.Item != null && cell.Item.ItemType == ItemType.Owl && cell.Item.GetSuperableProperty().SuperType == SuperType.Simple)
                        counter++;
                }
            }
            return counter;
        }
    }
}
