/*
 * Spawns a parrot of a random colour on one configured cell after enough tiles have been destroyed
 * since the previous one. Initialize hooks the damage controller's item-destroyed event to count
 * destroyed tiles. It also stores the data that every later check reads, so it must come first;
 * Dispose unhooks the event. Each successful TryToGenerate resets the tile count, uses up one from
 * the remaining count and swaps the cell's item for the parrot.
 */
using Game.Damage;
using Game.Field;
using Game.Signals;
using Game.Task;
using UnityEngine;

namespace Game
{
    public class ParrotGenerator : BaseGenerator
    {
        public override GeneratorType GeneratorType { get { return global::Game.GeneratorType.Parrot; } }
        private readonly IItemsPool _itemsPool;
        private readonly IFieldModel _fieldModel;
        private readonly ITaskController _taskController;
        private readonly IDamageController _damageController;

        private ParrotGeneratorData _data;
        /// <summary>
        /// Counts only Tile items destroyed since the last parrot, so the first parrot also needs
        /// Step of them.
        /// </summary>
        private int _destroyedItemsCount;
        /// <summary>
        /// Decremented on every spawn, including when IsInfinityCount is on, so it may become
        /// negative.
        /// </summary>
        private int _itemsLeft;

        public ParrotGenerator(IItemsPool itemsPool, IFieldModel fieldModel, ITaskController taskController, IDamageController damageController)
        {
            _itemsPool = itemsPool;
            _fieldModel = fieldModel;
            _taskController = taskController;
            _damageController = damageController;
        }

        public override void Initialize(BaseGeneratorData data)
        {
            _damageController.OnItemDestroyed += OnItemDestroyed;

            // A non-ParrotGeneratorData argument makes _data null, and the next line throws.
            _data = data as ParrotGeneratorData;
            _itemsLeft = _data.MaxCount;
        }

        public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
        {
            if (!CanGenerate())
            {
                return null;
            }

            _destroyedItemsCount = 0;
            _itemsLeft--;

            // Tasks see the old item while it is still in the cell. The pool then takes it back,
            // and the parrot is added at the same coordinates.
            var cell = _fieldModel.GetCell(_data.Coords);
            _taskController.CheckTasksForItem(cell.Item);
            _itemsPool.ReleaseItem(cell.Item);

            var parrotData = new ParrotData(_data.GetRandomizedColor());
            var item = _itemsPool.GetItem(ItemType.Parrot, parrotData, _data.Coords, ItemInitializationType.AtRuntime);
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
            {
                return;
            }

            _destroyedItemsCount++;
        }

        private bool CanGenerate()
        {
            // MaxCountOnField 0 lifts the cap; otherwise the parrots already on the field must be
            // fewer than it. Step tiles must also have been destroyed: Step 3 needs a
            // _destroyedItemsCount of 3 or more.
            var canGenerate = (GetParrotsCountOnField() < _data.MaxCountOnField || _data.MaxCountOnField == 0) &&
                             (_itemsLeft > 0 || _data.IsInfinityCount) &&
                             !(_destroyedItemsCount < _data.Step);

            var cell = _fieldModel.GetCell(_data.Coords);

            // Only a Tile or Bomb item outside blockers can be replaced. This check runs even when
            // the first one has already failed.
            if (cell.Item == null || cell.IsUnderBlockers() || (cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Bomb))
            {
                canGenerate = false;
            }

            var parrotTargets = _taskController.CurrentTargets.FindAll(c => c.Type == TaskType.Parrot);

            // Spawning stops for StopGenerateIfTaskComplete only when parrot targets exist and
            // none has a Quantity above 0.
            if (parrotTargets.Count > 0)
            {
                var isCompleted = true;
                foreach (var parrotTarget in parrotTargets)
                {
                    if (parrotTarget.Quantity > 0)
                    {
                        isCompleted = false;
                    }
                }

                if (isCompleted && _data.StopGenerateIfTaskComplete)
                {
                    canGenerate = false;
                }
            }

            return canGenerate;
        }

        private int GetParrotsCountOnField()
        {
            var count = 0;

            foreach (var cell in _fieldModel.Cells)
            {
                if (cell.Item != null)
                {
                    // Every parrot counts, whatever its super type, unlike the owl count, which
                    // takes only Simple ones.
                    if (cell.Item.ItemType == ItemType.Parrot)
                    {
                        count++;
                    }
                }
            }

            return count;
        }
    }
}
