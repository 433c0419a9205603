/*
 * Spawns an owl of a random colour on one configured cell once enough tiles have been destroyed
 * since the previous spawn. Initialize subscribes to the damage controller's item-destroyed event,
 * whose handler counts destroyed tiles. It must run before TryToGenerate, because every check
 * reads the stored data, and Dispose removes the subscription. TryToGenerate asks CanGenerate; on
 * success it resets the tile counter, spends one from the remaining count and replaces the cell's
 * item with the new owl.
 */
using Game.Damage;
using Game.Field;
using Game.Signals;
using Game.Task;
using UnityEngine;

namespace Game
{
    public class OwlGenerator : BaseGenerator
    {
        public override GeneratorType GeneratorType { get { return global::Game.GeneratorType.Owl; } }
        private readonly IItemsPool _itemsPool;
        private readonly IFieldModel _fieldModel;
        private readonly ITaskController _taskController;
        private readonly IDamageController _damageController;

        private OwlGeneratorData _data;
        /// <summary>
        /// Tiles destroyed since the last spawn. It starts at 0, so the first owl also waits for
        /// Step tiles.
        /// </summary>
        private int _destroyedItemsCount;
        /// <summary>
        /// Owls still allowed while IsInfinityCount is off. It is decremented on every spawn, so it
        /// goes below zero when the infinite flag keeps spawns going.
        /// </summary>
        private int _itemsLeft;

        public OwlGenerator(IItemsPool itemsPool, IFieldModel fieldModel, ITaskController taskController, IDamageController damageController)
        {
            _itemsPool = itemsPool;
            _fieldModel = fieldModel;
            _taskController = taskController;
            _damageController = damageController;
        }

        public override void Initialize(BaseGeneratorData data)
        {
            _damageController.OnItemDestroyed += OnItemDestroyed;

            // The data must be an OwlGeneratorData; any other type leaves _data null, and the next
            // line throws.
            _data = data as OwlGeneratorData;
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

            // The item being replaced is checked against tasks while it still sits in the cell. It
            // is then returned to the pool before the owl is added at the same coordinates.
            var cell = _fieldModel.GetCell(_data.Coords);
            _taskController.CheckTasksForItem(cell.Item);
            _itemsPool.ReleaseItem(cell.Item);

            var owlData = new OwlData(_data.GetRandomizedColor());
            var item = _itemsPool.GetItem(ItemType.Owl, owlData, _data.Coords, ItemInitializationType.AtRuntime);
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
            // All three must hold: fewer simple owls than MaxCountOnField (0 means no cap), owls
            // left or an infinite count, and at least Step destroyed tiles. With Step 3, two
            // destroyed tiles give !(2 < 3), which is false, so no owl spawns.
            var canGenerate = (GetOwlsCountOnField() < _data.MaxCountOnField || _data.MaxCountOnField == 0) &&
                             (_itemsLeft > 0 || _data.IsInfinityCount) &&
                             !(_destroyedItemsCount < _data.Step);

            var cell = _fieldModel.GetCell(_data.Coords);

            // The target cell must hold a Tile or a Bomb and must not be under blockers. An empty
            // cell or any other item blocks the spawn.
            if (cell.Item == null || cell.IsUnderBlockers() || (cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Bomb))
            {
                canGenerate = false;
            }

            var owlTargets = _taskController.CurrentTargets.FindAll(c => c.Type == TaskType.Owl);

            if (owlTargets.Count > 0)
            {
                // The owl targets count as complete only when every one has Quantity 0 or less.
                // With no owl targets this check is skipped entirely.
                var isCompleted = true;
                foreach (var owlTarget in owlTargets)
                {
                    if (owlTarget.Quantity > 0)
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

        private int GetOwlsCountOnField()
        {
            var count = 0;

            foreach (var cell in _fieldModel.Cells)
            {
                if (cell.Item != null)
                {
                    if (cell.Item.ItemType == ItemType.Owl)
                    {
                        // Only owls whose super type is Simple count toward the field cap.
                        if (cell.Item.GetSuperableProperty().SuperType == SuperType.Simple)
                        {
                            count++;
                        }
                    }
                }
            }

            return count;
        }
    }
}
