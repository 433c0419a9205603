/*
 * Lets every bug generator on the field try once per run to spawn an item, in random order. It
 * pauses half a second only when at least one generator produced something, then marks the
 * mechanic complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BugGenerationMechanic : BaseMechanic
{
    private readonly Field _field;

    public BugGenerationMechanic(Field field)
    {
        _field = field;
    }

    public override MechanicType MechanicType { get { return MechanicType.BugGeneration; } }

    public override IEnumerator Execute()
    {
        var bugGenerators = new List<BugGenerator>();
        var cells = _field.Cells;
        int totalI = cells.GetLength(0);
        int totalj = cells.GetLength(1);

        for (int i = 0; i < totalI; i++)
        {
            for (int j = 0; j < totalj; j++)
            {
                var cell = cells[i, j];
                if (cell.Generator != null && cell.Generator.GeneratorType == GeneratorType.Bug)
                {
                    bugGenerators.Add(cell.Generator as BugGenerator);
                }
            }
        }

        // Sorting by fresh GUIDs shuffles the list, so which generator acts first changes from run
        // to run.
        bugGenerators = bugGenerators.OrderBy(a => Guid.NewGuid()).ToList();
        var isGenerated = false;
        foreach (var generator in bugGenerators)
        {
            var item = generator.TryToGenerate();
            // Once any generator returns an item the flag stays true; later null results do not
            // reset it.
            isGenerated = (item != null) ? true : isGenerated;
        }

        if (isGenerated)
        {
            yield return new WaitForSeconds(0.5f);
        }

        IsCompleted = true;
    }
}
