/*
 * Asks every parrot generator on the field, in random order, to generate with null settings. If
 * any of them produces something, it waits half a second before setting IsCompleted. Generators
 * under blockers are still asked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ParrotGenerationMechanic : BaseMechanic {
    private readonly Field _field;
    public ParrotGenerationMechanic(Field field) {
        _field = field;
    }
    public override MechanicType MechanicType {
        get { return MechanicType.ParrotGeneration; }
    }
    public override IEnumerator Execute() {
        var parrotGenerators = new List<ParrotGenerator>();
        var field = _field.Cells;
        for (var i = 0; i < field.GetLength(0); i++) {
            for (var j = 0; j < field.GetLength(1); j++) {
                var cell = field[i, j];
                if (cell.Generator != null && cell.Generator.GeneratorType == GeneratorType.Parrot) {
                    parrotGenerators.Add(cell.Generator as ParrotGenerator);
                }
            }
        }

        parrotGenerators = parrotGenerators.OrderBy(a => Guid.NewGuid()).ToList();
        var isGenerated = false;
        foreach (var generator in parrotGenerators)
        {
            var output = generator.TryToGenerate(null);
            // Once set, the flag stays true even if a later generator returns null.
            isGenerated = output != null ? true : isGenerated;
        }

        if (isGenerated) {
            yield return new WaitForSeconds(0.5f);
        }

        IsCompleted = true;
    }
}
