/*
 * Gives every OwlV1 generator on the field one chance per run to create an owl. Generators are
 * found by a row-by-row scan, shuffled, and each then calls TryToGenerate once. If at least one
 * returns an item, onFieldChanged is raised and the coroutine waits 0.9 seconds. IsCompleted is
 * set on every path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3.Items;
using Match3.Items.Generators.Generators.ChanceGenerators.Owls.V1;
using Utils;
using Utils.Extensions.Lists;
using Match3.Fields;
using Match3.Fields.Cells;
using UnityEngine;
using GeneratorId = Match3.Items.Generators.GeneratorId;

namespace Match3.Mechanics.OwlsGenerationV1
{
    public class OwlsGenerationV1Mechanic : Mechanic
    {
        private readonly Field _field;

        public OwlsGenerationV1Mechanic(Field field)
        {
            _field = field;
        }

        public override MechanicId MechanicId => Mechanics.MechanicId.OwlsGenerationV1;

        public override IEnumerator Execute(Action onFieldChanged)
        {
            var owlGenerators = new List<OwlsGeneratorV1>();
            
            var cells = _field.Cells;
            var rowCount = cells.GetLength(0);
            var columnCount = cells.GetLength(1);
            
            for (var row = 0; row < rowCount; row++)
            {
                for (var column = 0; column < columnCount; column++)
                {
                    var cell = cells[row, column];
                    if (cell.Generator != null && cell.Generator.GeneratorId == GeneratorId.OwlV1)
                    {
                        owlGenerators.Add(cell.Generator as OwlsGeneratorV1);
                    }
                }
            }

            // Shuffling keeps the row-by-row scan order from fixing the order of the attempts.
            owlGenerators.Match3RandomShuffle();

            var isGenerated = false;
            foreach (var owlsGenerator in owlGenerators)
            {
                var item = owlsGenerator.TryToGenerate();
                // TryToGenerate runs for every generator, and a later null result cannot reset the
                // flag once an owl was made.
                isGenerated = item != null || isGenerated;
            }
            
            
            // The pause happens only when something appeared; with no generation the coroutine
            // completes without yielding.
            if (isGenerated)
            {
                onFieldChanged();
                yield return new WaitForSeconds(0.9f);
            }
            
            IsCompleted = true;
        }
    }
}
