/*
 * Spawns parrots at one fixed cell, replacing the tile or bomb there, within the limits in
 * ParrotGeneratorData. Destroyed tiles are counted through the damage controller's
 * OnItemDestroyed, which Initialize subscribes to and Dispose unsubscribes from, so Initialize
 * must come first. TryToGenerate spawns only when CanGenerate allows. It then zeroes the tile
 * count, spends one from the budget, checks tasks for the outgoing item, releases it and places a
 * parrot with a weighted random color.
 */
using Mitaro.TreasureHunters.Game.Damage;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Task;
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game
{
    public class ParrotGenerator : BaseGenerator
    {
        private readonly IItemsPool _itemsPool;
        private readonly IFieldModel _fieldModel;
        private readonly ITaskController _taskController;
        private readonly IDamageController _damageController;
        private ParrotGeneratorData _data;
        /// <summary>
        /// Counts tiles destroyed since the last spawn. Each successful TryToGenerate resets it,
        /// and CanGenerate compares it with Step.
        /// </summary>
        private int _destroyedItemsCount;
        /// <summary>
        /// Starts at MaxCount and drops per spawn. CanGenerate ignores it while IsInfinityCount is
        /// set.
        /// </summary>
        private int _itemsLeft;

        public ParrotGenerator(IItemsPool itemsPool, IFieldModel fieldModel, ITaskController taskController, IDamageController damageController)
        {
            _itemsPool = itemsPool;
            _fieldModel = fieldModel;
            _taskController = taskController;
            _damageController = damageController;
        }

        public override GeneratorType GeneratorType
        {
            get { return Game.GeneratorType.Parrot; }
        }

        public override void Initialize(BaseGeneratorData data)
        {
            _damageController.OnItemDestroyed += OnItemDestroyed;
            _data = data as ParrotGeneratorData;
            _itemsLeft = _data.MaxCount;
        }

        public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
        {
            if (!CanGenerate())
                return null;

            _destroyedItemsCount = 0;
            _itemsLeft--;
            Cell cell = _fieldModel.GetCell(_data.Coords);
            _taskController.CheckTasksForItem(cell.Item);
            _itemsPool.ReleaseItem(cell.Item);
            ParrotData data = new ParrotData(_data.GetRandomizedColor());
            BaseItem item = _itemsPool.GetItem(ItemType.Parrot, data, _data.Coords, ItemInitializationType.AtRuntime);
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
            // Example: with MaxCountOnField 0 (no cap) and IsInfinityCount set, only Step limits
            // spawning, so Step 4 needs 4 tiles destroyed since the last parrot.
            bool canGenerate = (GetParrotsCountOnField() < _data.MaxCountOnField || _data.MaxCountOnField == 0) && (_itemsLeft > 0 || _data.IsInfinityCount) && _destroyedItemsCount >= _data.Step;
            Cell cell = _fieldModel.GetCell(_data.Coords);

            if (cell.Item == null || cell.IsUnderBlockers() || (cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Bomb))
                canGenerate = false;
            // With Parrot targets present and all at Quantity 0 or below,
            // StopGenerateIfTaskComplete blocks further spawns; without such targets this has no
            // effect.
            List<LevelTarget> targetList = _taskController.CurrentTargets.FindAll(c => c.Type == TaskType.Parrot);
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

        private int GetParrotsCountOnField()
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
                    // Every parrot counts, whatever its super type, unlike the owl count in
                    // OwlGenerator.
                    if (cell.Item != null && cell.Item.ItemType == ItemType.Parrot)
                        counter++;
                }
            }

            return counter;
        }
    }
}
