/*
 * Collects the parrot generators from every cell of the field, shuffles them with the game's
 * random source, and lets each one try to generate an item, passing null settings. When at least
 * one item appeared, onFieldChanged is raised and the step pauses for half a second before it is
 * marked completed.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Moving;
using UnityEngine;
using Game.Field;

namespace Game.Mechanics
{
    public class ParrotGenerationMechanic : BaseMechanic
    {
        //--------------------------------------------------------------------------------------------------
        private readonly IFieldModel _fieldModel;

        //--------------------------------------------------------------------------------------------------
        public ParrotGenerationMechanic(IFieldModel fieldModel)
        {
            _fieldModel                 = fieldModel;
        }

        //--------------------------------------------------------------------------------------------------
        public override MechanicType MechanicType { get { return MechanicType.ParrotGeneration; } }

        //--------------------------------------------------------------------------------------------------
        public override IEnumerator Execute(System.Action onFieldChanged)
        {
            List<ParrotGenerator> owlGenerators = new List<ParrotGenerator>();

            Cell[,] cells = _fieldModel.Cells;
            int horCellsCount = cells.GetLength(0);
            int verCellsCount = cells.GetLength(1);

            for (int i = 0; i < horCellsCount; i++)
            {
                for (int j = 0; j < verCellsCount; j++)
                {
                    Cell cell = cells[i, j];

                    // Cells with no generator, or with a generator of another type, are skipped;
                    // the cast below relies on this type check.
                    if (cell.Generator == null || cell.Generator.GeneratorType != GeneratorType.Parrot) continue;

                    owlGenerators.Add(cell.Generator as ParrotGenerator);
                }
            }

            owlGenerators.ShuffleViaGameRandom();
            bool isGenerated = false;

            foreach (var owlGenerator in owlGenerators)
            {
                // TryToGenerate returns the new item, or null when this generator produced
                // nothing.
                BaseItem item = owlGenerator.TryToGenerate(null);
                // TryToGenerate has already run before the OR, so every generator is tried. A
                // single non-null result keeps the flag true for the rest of the loop.
                isGenerated = item != null || isGenerated;
            }

            if (isGenerated)
            {
                onFieldChanged?.Invoke();
                yield return new WaitForSeconds(0.5f);
            }

            IsCompleted = true;
        }
    }
}
