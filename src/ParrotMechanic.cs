/*
 * Each unblocked parrot with pending damage either moves one swap toward lower j or is marked
 * collectable once it is on top. Every jump uses up one point of ReceivedDamageCount. Jumps are
 * counted in _jumpingParrotsCount and waited out, and the item moves queued by GetTargetCoords are
 * started together. Afterwards collectable parrots are collected. If anything moved or was
 * collected, the ignored items are cleared and the run pauses 0.3 seconds. IsCompleted is set at
 * the very start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParrotMechanic : BaseMechanic
{
    private readonly Field _field;
    private readonly IItemsMoveController _itemsMoveController;
    private readonly ICombinationsController _combinationsController;
    private int _jumpingParrotsCount;
    public ParrotMechanic(Field field, IItemsMoveController itemsMoveController, ICombinationsController combinationsController) {
        _field = field;
        _itemsMoveController = itemsMoveController;
        _combinationsController = combinationsController;
    }
    public override MechanicType MechanicType => MechanicType.Parrot;
    public override IEnumerator Execute()
    {
        IsCompleted = true;
        _jumpingParrotsCount = 0;
        var isMechanicPerforming = false;
        var parrots = GetParrots();
        foreach (var parrot in parrots)
        {
            // A parrot moves only after receiving damage.
            if (parrot.ReceivedDamageCount == 0) {
                continue;
            }
            var startBugCoords = parrot.Coords;
            var targetCoords = GetTargetCoords(parrot);
            // An unchanged j means the parrot is on top or its way is blocked. All of its pending
            // damage is then dropped, not just one point.
            if (targetCoords.J == startBugCoords.J) {
                parrot.ReceivedDamageCount = 0;
                continue;
            }

            isMechanicPerforming = true;
            _jumpingParrotsCount++;
            // One point of damage is used per jump. Any remaining damage waits for later runs.
            parrot.ReceivedDamageCount--;
            parrot.Jump(targetCoords, OnParrotJumped);
        }

        // Starts the item moves that GetTargetCoords queued during the loop above.
        _itemsMoveController.StartMove();

        while (_jumpingParrotsCount > 0)
        {
            yield return new WaitForEndOfFrame();
        }

        foreach (var parrot in parrots) {
            // IsCollectable may have been set in this run or in an earlier one.
            if (parrot.IsCollectable) {
                isMechanicPerforming = true;
                parrot.Collect();    
            }
        }

        if (isMechanicPerforming)
        {
            _combinationsController.ClearIgnoredItems();
            yield return new WaitForSeconds(0.3f);
        }
    }

    private List<Parrot> GetParrots() {
        var results = new List<Parrot>();
        for (var i = 0; i < _field.Cells.GetLength(0); i++)
        {
            for (var j = 0; j < _field.Cells.GetLength(1); j++)
            {
                var cell = _field.Cells[i, j];
                if (cell.Item == null || cell.Item.ItemType != ItemType.Parrot || cell.IsUnderBlockers()) {
                    continue;
                }
                results.Add(cell.Item as Parrot);
            }
        }

        return results;
    }
    
    private void OnParrotJumped()
    {
        _jumpingParrotsCount--;
    }

    /// <summary>
    /// Makes at most one swap and returns the parrot's resulting coords. When the parrot is on top
    /// or the first non-hole cell below it cannot be swapped, it returns the unchanged coords. The
    /// swap edits the field and queues the moved item. For a parrot at (3,6), a hole at (3,5) and a
    /// movable tile at (3,4), the parrot goes to (3,4), the tile goes to (3,6), and (3,4) is
    /// returned.
    /// </summary>
    private ItemCoords GetTargetCoords(Parrot parrot) {
        var startBugCoords = parrot.Coords;
        if (_field.IsOnTop(parrot))
        {
            parrot.IsCollectable = true;
            return parrot.Coords;
        }

        
        for (var i = parrot.Coords.J - 1; i >= 0; i--)
        {
            var cell = _field.GetCell(parrot.Coords.I, i);
            if (cell.IsAnyHole())
            {
                continue;
            }
            if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable)) {
                break;
            }

            if (_field.IsOnTop(parrot))
            {
                parrot.IsCollectable = true;
                break;
            }
            var item = cell.Item;
            var targetCoords = item.Coords;
            _field.GetCell(item.Coords).Item = parrot;
            _field.GetCell(parrot.Coords).Item = item;
            item.Coords = parrot.Coords;
            parrot.Coords = targetCoords;
            // startBugCoords still holds the parrot's old cell, which is where the swapped item
            // now sits.
            var itemInfo = new MoveInfo(item, startBugCoords);
            _itemsMoveController.AddItemToQueue(itemInfo);
            startBugCoords = targetCoords;
            // Only one swap is made per call, so each jump covers a single step.
            break;
        }

        return startBugCoords;
    }
}
