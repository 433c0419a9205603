/*
 * Moves damaged bugs toward lower J indexes, one cell per damage point, by swapping them with
 * movable items. GetTargetCoords updates field cells and coordinates at once and queues the
 * displaced items on the move controller. Execute then starts each bug's flight and the queued
 * moves, and OnBugFlown counts flights down until all have landed. Afterwards collectable bugs are
 * collected and the rest have their damage count cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BugMechanic : BaseMechanic
{
    private readonly Field _field;
    private readonly IItemsMoveController _itemsMoveController;

    /// <summary>
    /// Flights started but not yet reported back; Execute waits until this drops to zero.
    /// </summary>
    private int _flyingBugsCount;

    public BugMechanic(Field field, IItemsMoveController itemsMoveController)
    {
        _field = field;
        _itemsMoveController = itemsMoveController;
    }

    public override MechanicType MechanicType { get { return MechanicType.Bug; } }

    public override IEnumerator Execute()
    {
        // Set up front, so the flag already reads true while bugs are still flying.
        IsCompleted = true;
        _flyingBugsCount = 0;
        var isMechanicPerforming = false;

        var bugs = GetBugs();
        foreach (var bug in bugs)
        {
            if (bug.ReceivedDamageCount == 0)
            {
                continue;
            }

            var startBugCoords = bug.Coords;
            var targetCoords = GetTargetCoords(bug);

            if (targetCoords.J == startBugCoords.J)
            {
                continue;
            }

            isMechanicPerforming = true;
            _flyingBugsCount++;
            bug.Fly(targetCoords, OnBugFlown);
        }

        _itemsMoveController.StartMove();

        while (_flyingBugsCount > 0)
        {
            yield return new WaitForEndOfFrame();
        }

        foreach (var bug in bugs)
        {
            if (bug.IsCollectable)
            {
                bug.Collect();
            }
            else
            {
                bug.ReceivedDamageCount = 0;
            }
        }

        if (isMechanicPerforming)
        {
            yield return new WaitForSeconds(0.3f);
        }
    }

    private void OnBugFlown()
    {
        _flyingBugsCount--;
    }

    /// <summary>
    /// Example: a bug at J=5 with damage 2 and movable items at J=4 and J=3 swaps twice, each item
    /// is queued one step back toward J=5, and (I,3) is returned. Holes are skipped without using
    /// capacity; an empty cell, a blocked cell or a non-movable item stops the walk.
    /// </summary>
    private ItemCoords GetTargetCoords(Bug bug)
    {
        var capacity = bug.ReceivedDamageCount;
        var endCoords = bug.Coords;

        // A bug already on top is marked collectable and keeps its coordinates, so Execute skips
        // its flight but still collects it.
        if (_field.IsOnTop(bug))
        {
            bug.IsCollectable = true;
            return bug.Coords;
        }

        for (int j = bug.Coords.J - 1; j >= 0; j--)
        {
            if (capacity == 0)
            {
                break;
            }

            var cell = _field.GetCell(bug.Coords.I, j);
            if (cell.IsAnyHole())
            {
                continue;
            }

            if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable))
            {
                break;
            }

            BaseItem item = cell.Item;
            ItemCoords itemPos = item.Coords;

            _field.GetCell(item.Coords).Item = bug;
            _field.GetCell(bug.Coords).Item = item;

            item.Coords = bug.Coords;
            bug.Coords = itemPos;

            MoveInfo moveData = new MoveInfo(item, endCoords);
            _itemsMoveController.AddItemToQueue(moveData);

            endCoords = itemPos;
            capacity--;

            // Reaching the top with capacity still left also marks the bug collectable.
            if (_field.IsOnTop(bug) && capacity > 0)
            {
                bug.IsCollectable = true;
            }
        }

        return endCoords;
    }

    private List<Bug> GetBugs()
    {
        List<Bug> list = new List<Bug>();

        Cell[,] cells = _field.Cells;
        int totalI = cells.GetLength(0);
        int totalJ = cells.GetLength(1);

        for (int i = 0; i < totalI; i++)
        {
            for (int j = 0; j < totalJ; j++)
            {
                Cell cell = cells[i, j];
                if (cell.Item == null || cell.Item.ItemType != ItemType.Bug || cell.IsUnderBlockers())
                {
                    continue;
                }

                list.Add(cell.Item as Bug);
            }
        }

        return list;
    }
}
