/*
 * Gives every owl generator on the field one chance to produce an owl, in shuffled order. It then
 * reports a field change and pauses only if at least one owl appeared. Unlike cat generation,
 * generators are not filtered by blockers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Field;
using UnityEngine;

namespace Game.Mechanics
{
    public class OwlGenerationMechanic : BaseMechanic
    {
        private readonly IFieldModel _fieldModel;

        public OwlGenerationMechanic(IFieldModel fieldModel)
        {
            _fieldModel = fieldModel;
        }

        public override MechanicType MechanicType
        {
            get { return MechanicType.OwlGeneration; }
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            List<OwlGenerator> owlGenerators = new List<OwlGenerator>();
            Cell[,] cells = _fieldModel.Cells;
            int width = cells.GetLength(0);
            int height = cells.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    Cell cell = cells[i, j];
                    if (cell.Generator != null && cell.Generator.GeneratorType == GeneratorType.Owl)
                    {
                        owlGenerators.Add(cell.Generator as OwlGenerator);
                    }
                }
            }

            // Shuffling through GameRandom varies which generator acts first each turn.
            owlGenerators.ShuffleViaGameRandom();

            bool isGenerated = false;
            foreach (OwlGenerator owlGenerator in owlGenerators)
            {
                BaseItem owl = owlGenerator.TryToGenerate();
                // TryToGenerate runs on every generator, and the flag stays true once any
                // generator has returned an owl.
                isGenerated = owl != null || isGenerated;
            }

            if (isGenerated)
            {
                onFieldChanged();
                yield return new WaitForSeconds(0.5f);
            }

            IsCompleted = true;
        }
    }
}
