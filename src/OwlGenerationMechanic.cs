/*
 * Asks every owl generator on the field, in random order, to generate with null settings. If at
 * least one produces something, it pauses half a second before marking itself complete. Unlike cat
 * generation, it does not skip generators that are under blockers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OwlGenerationMechanic : BaseMechanic
{
    private readonly Field _field;
    public OwlGenerationMechanic(Field field) {
        _field = field;
    }
    public override MechanicType MechanicType {
        get { return MechanicType.OwlGeneration; }
    }
    public override IEnumerator Execute() {
        var owlGenerators = new List<OwlGenerator>();
        var field = _field.Cells;
        for (var i = 0; i < field.GetLength(0); i++) {
            for (var j = 0; j < field.GetLength(1); j++) {
                var cell = field[i, j];
                if (cell.Generator != null && cell.Generator.GeneratorType == GeneratorType.Owl) {
                    owlGenerators.Add(cell.Generator as OwlGenerator);
                }
            }
        }

        // A fresh Guid key per element shuffles the generator order.
        owlGenerators = owlGenerators.OrderBy(a => Guid.NewGuid()).ToList();
        var isGenerated = false;
        foreach (var generator in owlGenerators)
        {
            var output = generator.TryToGenerate(null);
            // Once set, the flag stays true even if later generators produce nothing.
            isGenerated = output != null ? true : isGenerated;
        }

        if (isGenerated) {
            yield return new WaitForSeconds(0.5f);
        }

        IsCompleted = true;
    }
}
