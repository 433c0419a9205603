/*
 * Finds every bug generator on the field, shuffles them with the game's random source and asks
 * each in turn to generate an item. If at least one produces something, the coroutine pauses half
 * a second before marking itself completed. Otherwise, including when there are no generators at
 * all, it completes without waiting.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Mitaro.TreasureHunters.Game.Field;
    using Mitaro.TreasureHunters.Utilities.Timer;

    public class BugGenerationMechanic : BaseMechanic
    {
        private readonly IFieldModel _fieldModel;

        public BugGenerationMechanic(IFieldModel fieldModel)
        {
            _fieldModel = fieldModel;
        }

        public override MechanicType MechanicType => MechanicType.BugGeneration;

        public override IEnumerator Execute()
        {
            List<BugGenerator> bugGenerators = new List<BugGenerator>();

            Cell[,] cells = _fieldModel.Cells;
            int numXDimension = cells.GetLength(0);
            int numYDimension = cells.GetLength(1);

            for (int i = 0; i < numXDimension; i++)
            {
                for (int j = 0; j < numYDimension; j++)
                {
                    Cell cell = cells[i, j];
                    // Unlike the cat generation step, generators here are collected even when
                    // their cell is under blockers.
                    if (cell.Generator != null && cell.Generator.GeneratorType == GeneratorType.Bug)
                        bugGenerators.Add(cell.Generator as BugGenerator);
                }
            }

            bugGenerators.ShuffleViaGameRandom();

            bool isGenerated = false;
            foreach (BugGenerator bugGenerator in bugGenerators)
            {
                BaseItem generatedItem = bugGenerator.TryToGenerate();
                // The OR accumulates across generators, so a single success is enough to trigger
                // the pause.
                isGenerated |= generatedItem != null;
            }

            if (isGenerated)
                yield return new WaitForSeconds(0.5f);

            IsCompleted = true;
        }
    }
}
