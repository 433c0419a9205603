/*
 * Finds every owl generator on the field, shuffles them with the game's random source and lets
 * each try to generate an item, regardless of any blockers on the generator's cell. When any of
 * them produces an item, the coroutine waits half a second before setting IsCompleted. Otherwise
 * it completes without waiting.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Mitaro.TreasureHunters.Game.Field;
    using Mitaro.TreasureHunters.Utilities.Timer;

    public class OwlGenerationMechanic : BaseMechanic
    {
        private readonly IFieldModel _fieldModel;

        public OwlGenerationMechanic(IFieldModel fieldModel)
        {
            _fieldModel = fieldModel;
        }

        public override MechanicType MechanicType => MechanicType.OwlGeneration;

        public override IEnumerator Execute()
        {
            List<OwlGenerator> owlGenerators = new List<OwlGenerator>();

            Cell[,] cells = _fieldModel.Cells;
            int numXDimension = cells.GetLength(0);
            int numYDimension = cells.GetLength(1);

            for (int i = 0; i < numXDimension; i++)
            {
                for (int j = 0; j < numYDimension; j++)
                {
                    Cell cell = cells[i, j];
                    if (cell.Generator != null && cell.Generator.GeneratorType == GeneratorType.Owl)
                        owlGenerators.Add(cell.Generator as OwlGenerator);
                }
            }

            owlGenerators.ShuffleViaGameRandom();

            // Stays false only if every generator returned null, which includes the case of no
            // generators at all.
            bool isGenerated = false;
            foreach (OwlGenerator owlGenerator in owlGenerators)
            {
                BaseItem generatedItem = owlGenerator.TryToGenerate();
                isGenerated |= generatedItem != null;
            }

            if (isGenerated)
                yield return new WaitForSeconds(0.5f);

            IsCompleted = true;
        }
    }
}
