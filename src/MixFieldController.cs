/*
 * Shuffles the positions of every mixable item on the field and animates them to their new cells.
 * Item coordinates are permuted among the cells they already occupy. Each cell is then pointed at
 * its new item, and one move per item is queued before the mover starts with the caller's
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class MixFieldController : IMixFieldController
{
    private readonly MixFieldView _view;
    private readonly Field _field;
    private readonly IItemsMoveController _itemsMoveController;

    public MixFieldController(MixFieldView view, Field field, IItemsMoveController itemsMoveController)
    {
        _view = view;
        _field = field;
        _itemsMoveController = itemsMoveController;
    }

    public void MixField(Action callback)
    {
        SoundController.Play(SoundType.MixingField);
        var allMixableItems = GetAllMixableItems();
        var allItemCoords = allMixableItems.Select(c => c.Coords).ToList();
        // Ordering by fresh Guids gives a random permutation. The set of coordinates stays the
        // same, so each source cell gets exactly one item back.
        allItemCoords = allItemCoords.OrderBy(a => Guid.NewGuid()).ToList();
        for (var index = 0; index < allMixableItems.Count; index++)
        {
            // Example: A at (0,0) and B at (0,1) with shuffled coords [(0,1),(0,0)]. A becomes
            // (0,1) and B becomes (0,0).
            allMixableItems[index].Coords = allItemCoords[index];
        }

        for (var i = 0; i < allMixableItems.Count; i++)
        {
            var item = allMixableItems[i];
            _field.GetCell(item.Coords).Item = item;

            // allItemCoords[i] equals the item's new Coords, so the move targets the cell the item
            // was just placed in.
            var move = new MoveInfo(item, allItemCoords[i]);
            _itemsMoveController.AddItemToQueue(move);
        }

        _itemsMoveController.StartMove(callback, MovingType.Mixer);
    }

    private List<BaseItem> GetAllMixableItems()
    {
        var items = new List<BaseItem>();
        // Scans a fixed 9 by 9 range of Cells.
        for (var i = 0; i < 9; i++)
        {
            for (var j = 0; j < 9; j++)
            {
                var cell = _field.Cells[i, j];
                // Skips empty cells, cells under blockers and items without the Mixerable
                // property.
                if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Mixerable))
                {
                    continue;
                }

                items.Add(cell.Item);
            }
        }

        return items;
    }
}
