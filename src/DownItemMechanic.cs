/*
 * Collects down items that have run out of cells ahead of them in their line.
 * GetCompletedDownItems scans a fixed 9x9 range of the field and keeps unblocked down items in
 * lines whose Bags flag is set in the level data. An item counts as completed when every cell
 * after it along j is a hole. Execute calls Collect on each item found and pauses 0.2 seconds, but
 * only when something was collected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DownItemMechanic : BaseMechanic
{
    private readonly Field _field;
    private readonly IItemsDestroyController _itemsDestroyController;
    private readonly DownItemMechanicView _view;
    private readonly FieldGenerator _fieldGenerator;
    
    public DownItemMechanic(Field field, IItemsDestroyController itemsDestroyController, DownItemMechanicView view, FieldGenerator fieldGenerator)
    {
        _field = field;
        _itemsDestroyController = itemsDestroyController;
        _view = view;
        _fieldGenerator = fieldGenerator;
    }
    
    public override MechanicType MechanicType => MechanicType.DownItem;
    public override IEnumerator Execute() {
        // Completion is flagged before any collecting, so IsCompleted is already true while the
        // pause below runs.
        IsCompleted = true;
        
        //collect all down items
        var downItems = GetCompletedDownItems();
        if (downItems.Count > 0)
        {
            downItems.ForEach(c => c.Collect());
            yield return new WaitForSeconds(0.2f);
        }
    }
    
    private List<DownItem> GetCompletedDownItems() {
        var results = new List<DownItem>();
        // The scan range is fixed rather than read from Cells, so the field must be at least 9x9
        // and Bags must have at least 9 entries.
        var gridSize = 9;
        for (var i = 0; i < gridSize; i++)
        {
            for (var j = 0; j < gridSize; j++)
            {
                var cell = _field.Cells[i, j];
                if(cell.Item == null) continue;
                if(cell.Item.ItemType != ItemType.DownItem) continue;
                if(cell.IsUnderBlockers()) continue;
                // Bags is indexed by i, so the flag is per line and not per cell.
                if(!_fieldGenerator.LevelData.Bags[i]) continue;
                
                var completed = true;
                // An item at j=6 with holes at j=7 and j=8 is completed. A non-hole cell at j=7
                // stops the check and the item is not completed. An item at j=8 has no cells to
                // check and is always completed.
                for (var k = j + 1; k < gridSize; k++)
                {
                    var k_Cell = _field.Cells[i, k];
                    if(k_Cell.IsAnyHole()) continue;
                    
                    completed = false;
                    break;
                    
                }

                if (completed)
                {
                    results.Add(cell.Item as DownItem);
                }
            }
        }

        return results;
    }
}
