/*
 * Replaces the tile or bomb at its configured cell with a parrot of random colour once enough
 * tiles have been destroyed since the previous parrot. Spawns stay within caps on parrots present
 * and on parrots spawned. The tile counter is fed by the destroy event that Initialize subscribes
 * to and Dispose unsubscribes from. TryToGenerate needs Initialize to have set the data, and each
 * spawn clears the counter and spends one of MaxCount.
 */
using System;

public class ParrotGenerator : BaseGenerator
{
    private readonly IItemsPool _itemsPool;
    private readonly Field _field;
    private readonly ITaskController _taskController;
    private readonly IItemsDestroyController _itemsDestroyController;

    private ParrotGeneratorData _data;
    private int _destroyedItemsCount;
    private int _itemsLeft;

    public ParrotGenerator (IItemsPool itemsPool,
                            Field field,
                            ITaskController taskController,
                            IItemsDestroyController itemsDestroyController)
    {
        _itemsPool = itemsPool;
        _field = field;
        _taskController = taskController;
        _itemsDestroyController = itemsDestroyController;
    }

    public override GeneratorType GeneratorType => GeneratorType.Parrot;

    public override void Initialize(BaseGeneratorData data)
    {
        _itemsDestroyController.OnItemDestroyed += OnItemDestroyed;
        _data = data as ParrotGeneratorData;
        _itemsLeft = _data.MaxCount;
    }

    public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
    {
        if (CanGenerate() == false)
            return null;

        _destroyedItemsCount = 0;
        // Under IsInfinityCount the count goes negative, which the check tolerates.
        _itemsLeft--;
        var oldItem = _field.GetCell(_data.Coords);
        // Tasks are checked for the old item before the pool takes it back and a new parrot fills
        // its coordinates.
        _taskController.CheckTasksForItem(oldItem.Item);
        _itemsPool.ReleaseItem(oldItem.Item);

        ParrotData itemData = new ParrotData(_data.GetRandomizedColor());

        var item = _itemsPool.GetItem(ItemType.Parrot, itemData, _data.Coords, ItemInitializationType.AtRuntime);
        _field.AddAsItem(item, _data.Coords);

        return item;
    }

    public override void Dispose()
    {
        base.Dispose();

        _itemsDestroyController.OnItemDestroyed -= OnItemDestroyed;
    }

    /// <summary>
    /// Only tiles count toward the Step threshold.
    /// </summary>
    private void OnItemDestroyed(BaseItem item)
    {
        if (item.ItemType != ItemType.Tile)
            return;

        _destroyedItemsCount++;
    }

    private bool CanGenerate()
    {
        // A zero MaxCountOnField removes the field cap. If Step is 3, two destroyed tiles still
        // block a spawn and the third permits it.
        bool canGenerate = (GetParrotsCountOnField() < _data.MaxCountOnField || _data.MaxCountOnField == 0) && (_itemsLeft > 0 || _data.IsInfinityCount) && !(_destroyedItemsCount < _data.Step);

        var cell = _field.GetCell(_data.Coords);
        // The cell must hold a tile or a bomb and must not be under blockers.
        if (cell.Item == null || cell.IsUnderBlockers() || (cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Bomb))
            canGenerate = false;

        var targets = _taskController.CurrentTargets;
        var targetsParrot = targets.FindAll(c => c.Type == TaskType.Parrot);
        // Stays true when there are no parrot targets, so the stop flag then blocks all spawning.
        bool isAllComplete = true;
        foreach (var item in targetsParrot)
        {
            if (item.Quantity > 0)
            {
                isAllComplete = false;
            }
        }

        if (isAllComplete && _data.StopGenerateIfTaskComplete)
            canGenerate = false;

        return canGenerate;
    }

    private int GetParrotsCountOnField()
    {
        int count = 0;

        Cell item;
        var cells = _field.Cells;
        for (int x = 0; x < cells.GetLength(0); x++)
        {
            for (int y = 0; y < cells.GetLength(1); y++)
            {
                item = cells[x, y];

                // Every parrot counts toward the cap, whatever its super type.
                if (item.Item != null && item.Item.ItemType == ItemType.Parrot)
                {
                    count++;
                }
            }
        }

        return count;
    }
}
