/*
 * Gives every bug generator on the field one chance to produce a bug, in shuffled order. It then
 * reports a field change and pauses half a second only if at least one bug appeared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Field;
using UnityEngine;

namespace Game.Mechanics
{
    public class BugGenerationMechanic : BaseMechanic
    {
        private readonly IFieldModel _fieldModel;

        public BugGenerationMechanic(IFieldModel fieldModel)
        {
            _fieldModel = fieldModel;
        }

        public override MechanicType MechanicType
        {
            get { return MechanicType.BugGeneration; }
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            List<BugGenerator> bugGenerators = new List<BugGenerator>();
            Cell[,] cells = _fieldModel.Cells;
            int width = cells.GetLength(0);
            int height = cells.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    Cell cell = cells[i, j];
                    if (cell.Generator != null &&  cell.Generator.GeneratorType == GeneratorType.Bug)
                    {
                        // Generator cells are included whether or not they are under blockers.
                        bugGenerators.Add(cell.Generator as BugGenerator);
                    }
                }
            }

            // The order comes from GameRandom, so it varies from turn to turn but follows the
            // game's own random source.
            bugGenerators.ShuffleViaGameRandom();

            bool isGenerated = false;
            foreach (BugGenerator bugGenerator in bugGenerators)
            {
                BaseItem bug = bugGenerator.TryToGenerate();
                // TryToGenerate is called before the OR is evaluated, so every generator is tried,
                // and one success keeps the flag true.
                isGenerated = bug != null || isGenerated;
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
