/*
 * Gives every Parrot generator on the field one TryToGenerate call per run. Generators are found
 * by a row-by-row scan and tried in shuffled order. If any returns an item, onFieldChanged is
 * raised and the coroutine waits 0.5 seconds before setting IsCompleted, which it sets on every
 * path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Match3.Items;
using Match3.Items.Generators.Generators.ChanceGenerators.Parrots;
using Utils;
using Utils.Extensions.Lists;
using Match3.Fields;
using Match3.Fields.Cells;
using UnityEngine;
using GeneratorId = Match3.Items.Generators.GeneratorId;

namespace Match3.Mechanics.ParrotsGeneration
{
    public class ParrotsGenerationMechanic : Mechanic
    {
        private readonly Field _field;
        
        public  ParrotsGenerationMechanic(Field field)
        {
            _field = field;
        }

        public override MechanicId MechanicId => Mechanics.MechanicId.ParrotGeneration;

        public override IEnumerator Execute(Action onFieldChanged)
        {
            var parrotGenerators = new List<ParrotsGenerator>();
            
            var cells = _field.Cells;
            var rowCount = cells.GetLength(0);
            var columnCount = cells.GetLength(1);
            
            for (var row = 0; row < rowCount; row++)
            {
                for (var column = 0; column < columnCount; column++)
                {
                    var cell = cells[row, column];
                    if (cell.Generator != null && cell.Generator.GeneratorId == GeneratorId.Parrot)
                    {
                        parrotGenerators.Add(cell.Generator as ParrotsGenerator);
                    }
                }
            }

            // Shuffling keeps the row-by-row scan order from fixing which generator tries first.
            parrotGenerators.Match3RandomShuffle();

            var isGenerated = false;
            foreach (var parrotsGenerator in parrotGenerators)
            {
                var item = parrotsGenerator.TryToGenerate();
                // Each generator is still called after one has succeeded; a later null result
                // cannot clear the flag.
                isGenerated = item != null || isGenerated;
            }
            
            
            // With nothing generated there is no pause, and the mechanic completes without
            // yielding.
            if (isGenerated)
            {
                onFieldChanged();
                yield return new WaitForSeconds(0.5f);
            }
            
            IsCompleted = true;
        }
    }
}
