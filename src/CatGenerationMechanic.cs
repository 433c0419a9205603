/*
 * Each run finds the cat generators whose cells are not under blockers and visits them in random
 * order. For each one it lists the neighbouring cells that hold an item, then offers those targets
 * to the generator in random order until one produces a cat. Every cat produced starts its jump
 * out of the box. Execute counts these jumps in _jumpingCats, OnCatJumpFinished counts them back
 * down, and Execute waits frame by frame until all have landed before setting IsCompleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CatGenerationMechanic : BaseMechanic
{
    private readonly Field _field;
    /// <summary>
    /// Jumps that have started but not yet reported back through OnCatJumpFinished.
    /// </summary>
    private int _jumpingCats;
    public CatGenerationMechanic(Field field) {
        _field = field;
    }
    public override MechanicType MechanicType {
        get { return MechanicType.CatGeneration; }
    }

    public override IEnumerator Execute() {
        // Reset at the start of every run so a count left from an earlier run cannot hold the wait
        // loop below open.
        _jumpingCats = 0;
        var catGenerators = new List<CatGenerator>();
        var field = _field.Cells;
        for (var i = 0; i < field.GetLength(0); i++) {
            for (var j = 0; j < field.GetLength(1); j++) {
                var cell = field[i, j];
                if(cell.Generator == null) continue;
                if(cell.Generator.GeneratorType != GeneratorType.Cat) continue;
                // A generator covered by blockers produces nothing this turn.
                if(cell.IsUnderBlockers()) continue;
                catGenerators.Add(cell.Generator as CatGenerator);
            }
        }

        // Sorting on fresh Guid keys shuffles the list, so no generator is always the first to
        // act.
        catGenerators = catGenerators.OrderBy(a => Guid.NewGuid()).ToList();
        foreach (var generator in catGenerators)
        {
            var availableCoords = GetAvailableCoordsForMove(generator);
            // With no item-bearing neighbour there is nothing to offer the generator, so it is
            // skipped.
            if (availableCoords.Count == 0) {
                continue;
            }
            
            // Candidates are tried in random order until the box accepts one.
            
            var output = availableCoords.OrderBy(a => Guid.NewGuid())
                .Select(targetCoords => generator.TryToGenerate(new CatGenerationSettings(targetCoords)))
                .FirstOrDefault(o => o != null);
            // A null output means the generator accepted none of the candidates.
            if (output != null) {
                var cat = output as Cat;
                // Counted before the jump starts, so every decrement from the callback pairs with
                // an earlier increment.
                _jumpingCats++;
                cat.JumpFromBox(OnCatJumpFinished);
            }
        }
        
        // If no cat was generated the count is zero and the loop ends at once.
        while (_jumpingCats > 0) {
            yield return new WaitForEndOfFrame();
        }
        
        IsCompleted = true;
    }

    private void OnCatJumpFinished() {
        _jumpingCats--;
    }
    
    /// <summary>
    /// Scans the 3x3 block centred on the generator, its own cell included. Indices outside the
    /// field are dropped, so a generator at (0,4) is checked only over rows 0–1 and columns 3–5.
    /// The method returns each item's own Coords, not the loop indices.
    /// </summary>
    private List<ItemCoords> GetAvailableCoordsForMove(CatGenerator generator) {
        var coords = generator.Coords;
        var result = new List<ItemCoords>();
        for (var i = coords.I - 1; i <= coords.I + 1; i++) {
            if (!_field.IsCorrectCoord(i)) {
                continue;
            }

            for (var j = coords.J - 1; j <= coords.J + 1; j++) {
                if (!_field.IsCorrectCoord(j)) {
                    continue;
                }

                var cell = _field.GetCell(i, j);
                if (cell.Item == null) {
                    continue;
                }
                
                if (cell.IsAnyHole()) {
                    continue;
                }
                
                if (cell.IsUnderBlockers()) {
                    continue;
                }

                result.Add(cell.Item.Coords);
            }
        }

        return result;
    }
}
