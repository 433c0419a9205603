/*
 * Spawns an owl of random colour in place of the tile or bomb at its configured cell once enough
 * tiles have been destroyed since the last spawn. Initialize subscribes to item destruction and
 * Dispose unsubscribes. Initialize must come first, and Dispose must run to stop the counting.
 * Each tile destruction raises a counter that a successful TryToGenerate resets, while a second
 * counter runs down from MaxCount.
 */
using System;

public class OwlGenerator : BaseGenerator
{
    private readonly IItemsPool _itemsPool;
    private readonly Field _field;
    private readonly ITaskController _taskController;
    private readonly IItemsDestroyController _itemsDestroyController;

    private OwlGeneratorData _data;
    private int _destroyedItemsCount;
    private int _itemsLeft;

    public OwlGenerator (IItemsPool itemsPool,
                            Field field,
                            ITaskController taskController,
                            IItemsDestroyController itemsDestroyController)
    {
        _itemsPool = itemsPool;
        _field = field;
        _taskController = taskController;
        _itemsDestroyController = itemsDestroyController;
    }

    public override GeneratorType GeneratorType => GeneratorType.Owl;

    public override void Initialize(BaseGeneratorData data)
    {
        _itemsDestroyController.OnItemDestroyed += OnItemDestroyed;
        _data = data as OwlGeneratorData;
        _itemsLeft = _data.MaxCount;
    }

    public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
    {
        if (CanGenerate() == false)
            return null;

        _destroyedItemsCount = 0;
        // With IsInfinityCount set, this keeps falling below zero, which CanGenerate then ignores.
        _itemsLeft--;
        var oldItem = _field.GetCell(_data.Coords);
        // The item being replaced is passed to the task check before it goes back to the pool.
        _taskController.CheckTasksForItem(oldItem.Item);
        _itemsPool.ReleaseItem(oldItem.Item);

        OwlData itemData = new OwlData(_data.GetRandomizedColor());
        var item = _itemsPool.GetItem(ItemType.Owl, itemData, _data.Coords, ItemInitializationType.AtRuntime);
        _field.AddAsItem(item, _data.Coords);

        return item;
    }

    public override void Dispose()
    {
        base.Dispose();

        _itemsDestroyController.OnItemDestroyed -= OnItemDestroyed;
    }

    private void OnItemDestroyed(BaseItem item)
    {
        if (item.ItemType != ItemType.Tile)
            return;

        _destroyedItemsCount++;
    }

    private bool CanGenerate()
    {
        // A MaxCountOnField of zero means no cap. With Step 5, the fourth tile destroyed since the
        // last owl still blocks a spawn and the fifth allows it.
        bool canGenerate = (GetOwlsCountOnField() < _data.MaxCountOnField || _data.MaxCountOnField == 0) && (_itemsLeft > 0 || _data.IsInfinityCount) && !(_destroyedItemsCount < _data.Step);

        var cell = _field.GetCell(_data.Coords);
        // Only an unblocked cell holding a tile or a bomb can be replaced.
        if (cell.Item == null || cell.IsUnderBlockers() || (cell.Item.ItemType != ItemType.Tile && cell.Item.ItemType != ItemType.Bomb))
            canGenerate = false;

        var targets = _taskController.CurrentTargets;
        var ownlTargets = targets.FindAll(c => c.Type == TaskType.Owl);
        // With no owl targets at all this stays true, so StopGenerateIfTaskComplete then stops
        // every spawn.
        bool isAllComplete = true;
        foreach (var item in ownlTargets)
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

    private int GetOwlsCountOnField()
    {
        int count = 0;

        Cell item;
        var cells = _field.Cells;
        for (int x = 0; x < cells.GetLength(0); x++)
        {
            for (int y = 0; y < cells.GetLength(1); y++)
            {
                item = cells[x, y];

                // Only owls whose super type is Simple count toward the cap.
                if (item.Item != null && item.Item.ItemType == ItemType.Owl && item.Item.GetSuperableProperty().SuperType == SuperType.Simple)
                {
                    count++;
                }
            }
        }

        return count;
    }
}
