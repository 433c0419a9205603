/*
 * Moves silver and gold cats one step each onto a random neighbouring cell that holds a bomb or a
 * tile. GetCats picks the cats from the blockers of each cell. It leaves out any cat whose cell
 * also holds a blocker ranked above the cat in ItemsPriority. MoveCats updates the field through
 * MoveBlocker and starts each cat's jump. It counts the jumps in _movingCats and waits for every
 * callback before it sets IsCompleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CatMechanic : BaseMechanic, ICatMechanic {
    private readonly Field _field;
    private readonly ItemsPriority _itemsPriority;
    /// <summary>
    /// Jumps started by MoveCats and not yet finished. OnCatMoveFinished lowers it.
    /// </summary>
    private int _movingCats;
    public CatMechanic(Field field, ItemsPriority itemsPriority) {
        _field = field;
        _itemsPriority = itemsPriority;
    }
    public override MechanicType MechanicType {
        get { return MechanicType.Cat; }
    }

    public override IEnumerator Execute() {
        var catTypes = new List<CatType> {
            CatType.Silver,
            CatType.Gold
        };

        var cats = GetCats(catTypes);
        // MoveCats sets IsCompleted itself, so Execute does nothing after it.
        yield return CoroutineExtensions.Execute(MoveCats(cats));
    }

    /// <summary>
    /// A static list shared by every instance. GetAvailableMainItemsForMove returns this same list
    /// object, so a change made through it also changes which moves GetAvailableMoves allows.
    /// </summary>
    private static List<ItemType> _availableMainItemsForMove = new List<ItemType>()
    {
        ItemType.Bomb,
        ItemType.Tile
    };
    
    public List<ItemType> GetAvailableMainItemsForMove()
    {
        return _availableMainItemsForMove;
    }

    protected IEnumerator MoveCats(List<Cat> cats) {
        foreach (var cat in cats) {
            var availableMoves = GetAvailableMoves(cat);
            if (availableMoves.Count == 0) {
                continue;
            }
            _movingCats++;
            // The integer overload of Random.Range excludes its upper bound, so the index is
            // always between 0 and Count-1.
            var targetCoords = availableMoves[UnityEngine.Random.Range(0, availableMoves.Count)];
            // The field is updated before the jump animation starts. Cats later in the loop
            // therefore compute their moves against a field that already shows this cat at its
            // target.
            _field.MoveBlocker(cat, targetCoords);
            cat.Jump(targetCoords, OnCatMoveFinished);
        }
        
        while (_movingCats > 0) {
            yield return new WaitForEndOfFrame();
        }
        
        IsCompleted = true;
    }

    protected List<Cat> GetCats(List<CatType> catTypes) {
        var cats = new List<Cat>();
        // Items whose priority value is greater than the cat's value rank above it. For example,
        // with the cat at 3, types at 4 or 5 exclude a cat that shares their cell.
        var catDamageOrder = _itemsPriority.GetPriority(ItemType.Cat);
        // Select is deferred, so the query runs again over the filtered list on every Contains
        // call below.
        var itemPriorities = _itemsPriority.Priorities.FindAll(c => c.Priority > catDamageOrder).Select(c => c.ItemType);
        var field = _field.Cells;
        for (var i = 0; i < field.GetLength(0); i++) {
            for (var j = 0; j < field.GetLength(1); j++) {
                var cell = field[i, j];
                // Blockers is keyed by item type, so a cell holds at most one cat.
                if (!cell.Blockers.ContainsKey(ItemType.Cat)) {
                    continue;
                }
                var containsItemPriority = false;
                foreach (var keyValuePair in cell.Blockers) {
                    if (itemPriorities.Contains(keyValuePair.Key)) {
                        containsItemPriority = true;
                    }
                }
                if(containsItemPriority) continue;
                
                var cat = cell.Blockers[ItemType.Cat] as Cat;
                // Only cats of the requested types are moved. Execute asks for Silver and Gold.
                if (!catTypes.Contains(cat.CatData.CatType))
                    continue;
                cats.Add(cat);
            }
        }

        return cats;
    }

    private void OnCatMoveFinished() {
        _movingCats--;
    }

    /// <summary>
    /// Uses the same 3x3 neighbourhood rule as cat generation. It also keeps only cells whose main
    /// item type is in _availableMainItemsForMove.
    /// </summary>
    private List<ItemCoords> GetAvailableMoves(Cat cat) {
        var move = new List<ItemCoords>();
        for (var i = cat.Coords.I - 1; i <= cat.Coords.I + 1; i++) {
            if (!_field.IsCorrectCoord(i)) {
                continue;
            }
            for (var j = cat.Coords.J - 1; j <= cat.Coords.J + 1; j++) {
                if (!_field.IsCorrectCoord(j)) {
                    continue;
                }
                var cell = _field.Cells[i, j];
                if (cell.Item == null) {
                    continue;
                }
                if (cell.IsAnyHole()) {
                    continue;
                }
                if (cell.IsUnderBlockers()) {
                    continue;
                }
                if (!_availableMainItemsForMove.Contains(cell.Item.ItemType))
                    continue;
                move.Add(cell.Item.Coords);
            }
        }
        return move;
    }
}
