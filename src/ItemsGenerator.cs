/*
 * Refills empty field cells after items are cleared. The code first scans each column to decide
 * which empty cells can be filled and how high above the field each new item should start. It then
 * visits rows bottom to top, with columns in a random order, taking an item from the first drop
 * generator that offers one or otherwise a random-coloured simple tile from the pool. Each new
 * item is placed in its cell at once and queued on the move controller, which later animates the
 * drop. Column heights carry over between calls until ResetColumnHeights is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemsGenerator : IItemsGenerator 
{
    private readonly Field _field;
    private readonly FieldGenerator _fieldGenerator;
    private readonly IItemsPool _itemsPool;
    private readonly IItemsMoveController _itemsMoveController;
    /// <summary>
    /// Counts how many items have been spawned per column since the last reset, so later spawns in
    /// the same column start above earlier ones.
    /// </summary>
    private int[] _currentColumnHeights = new int[9];

    public Action<BaseItem> OnItemGenerated { get; set; }

    public ItemsGenerator(Field field, FieldGenerator fieldGenerator, IItemsPool itemsPool, IItemsMoveController itemsMoveController)
    {
        _field = field;
        _fieldGenerator = fieldGenerator;
        _itemsPool = itemsPool;
        _itemsMoveController = itemsMoveController;
    }

    public bool GenerateItems()
    {
        var result = false;
        
        var yOffset = new int[FieldConstants.ItemsCountInRow, FieldConstants.ItemsCountInRow];
        var needGenerate = new bool[FieldConstants.ItemsCountInRow, FieldConstants.ItemsCountInRow];
        for (var columnId = 0; columnId < FieldConstants.ItemsCountInRow; columnId++)
        {
            // Rows run from the bottom (highest index) upward, because "up" cells have lower
            // indices, as the inner scan shows.
            for (var rowId = FieldConstants.ItemsCountInRow - 1; rowId >= 0; rowId--)
            {
                var cell = _field.Cells[columnId, rowId];
                if (cell.Item != null)
                {
                    continue;
                }

                // An empty cell is skipped when any cell above it holds an item that is not
                // movable, is not a chain and is not under blockers, since nothing could fall past
                // that item into this cell.
                var hasFullBlockerUpItem = false;
                for (var upItemRowId = rowId - 1; upItemRowId >= 0; upItemRowId--)
                {
                    var upCell = _field.Cells[columnId, upItemRowId];
                    if (upCell.Item == null)
                    {
                        continue;
                    }

                    if (upCell.Item.HasProperty(ItemProperty.Movable) || upCell.Item.ItemType == ItemType.Chain || upCell.IsUnderBlockers())
                    {
                        continue;
                    }

                    hasFullBlockerUpItem = true;
                    break;
                }
                
                if (hasFullBlockerUpItem)
                {
                    continue;
                }

                // Example: a column with three fillable cells and a height of 0 gives offsets 0, 1
                // and 2 from the bottom cell upward. The items then start at y = D, 2D and 3D,
                // where D is the item spacing, so they fall in order without overlapping.
                yOffset[columnId, rowId] = _currentColumnHeights[columnId];
                _currentColumnHeights[columnId]++;
                needGenerate[columnId, rowId] = true;
            }
        }
        
        List<int> columnIds = new List<int>();
        for (var columnId = 0;columnId < FieldConstants.ItemsCountInRow; columnId++)
        {
            columnIds.Add(columnId);
        }
        // Sorting by fresh GUIDs shuffles the column order. This order sets which column first
        // consumes drop generators and random colours within each row.
        columnIds = columnIds.OrderBy(a => Guid.NewGuid()).ToList();
        
        for (var rowId = FieldConstants.ItemsCountInRow - 1; rowId >= 0; rowId--)
        {
            for (var id = 0; id < FieldConstants.ItemsCountInRow; id++)
            {
                var columnId = columnIds[id];
                if (!needGenerate[columnId, rowId])
                {
                    continue;
                }
                
                BaseItem item = null;
                var itemCoords = new ItemCoords(columnId, rowId);
                var itemPos = new Vector3(itemCoords.GetLocalPosition().x, FieldConstants.DistanceBetweenItems * (1 + yOffset[columnId, rowId]), 0);

                // The first generator that returns an item wins; later generators are not asked
                // for that cell.
                foreach (var dropGenerator in _field.DropGenerators)
                {
                    item = dropGenerator.TryToGenerate(itemCoords, itemPos);
                    if (item != null)
                    {
                        break;
                    }
                }
                
			    if (item == null)
                {
                    var genItemColor = _fieldGenerator.GetRandomizedColor();
                    var data = new TileData(genItemColor, SuperType.Simple);
                    item = _itemsPool.GetItemAndSetPosition(ItemType.Tile, data, itemCoords, itemPos);
                }

                // The cell is claimed immediately, even though the item is still above the field
                // and will only reach it when the queued move runs.
                _field.Cells[columnId, rowId].Item = item;

                var moveInfo = new MoveInfo(item, itemCoords);
                _itemsMoveController.AddItemToQueue(moveInfo);

                InvokeOnItemGeneratedEvent(item);

                result = true;
            }                
        }

        return result;
    }

    public void ResetColumnHeights()
    {
        _currentColumnHeights = new int[9];
    }

    private void InvokeOnItemGeneratedEvent(BaseItem item)
    {
        OnItemGenerated?.Invoke(item);
    }
    
}
