/*
 * Lets each cat generator that is not under blockers release a cat onto one random neighbouring
 * item whose type the cat mechanic accepts as a landing spot. Generators are shuffled first, then
 * handled one by one. Each cat that comes out starts its jump from the box and raises
 * _jumpingCats, and OnCatJumpFinished lowers it again. The coroutine completes only once every
 * started jump has reported back.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Mitaro.TreasureHunters.Game.Field;

    public class CatGenerationMechanic : BaseMechanic
    {
        private readonly IFieldModel _fieldModel;
        private readonly ICatMechanic _catMechanic;

        /// <summary>
        /// Reset at the start of each run; counts jumps that have started and not yet finished.
        /// </summary>
        private int _jumpingCats;

        public CatGenerationMechanic(IFieldModel fieldModel, ICatMechanic catMechanic)
        {
            _fieldModel = fieldModel;
            _catMechanic = catMechanic;
        }

        public override MechanicType MechanicType => MechanicType.CatGeneration;

        public override IEnumerator Execute()
        {
            _jumpingCats = 0;
            
            List<CatGenerator> catGenerators = new List<CatGenerator>();

            Cell[,] cells = _fieldModel.Cells;
            int numXDimension = cells.GetLength(0);
            int numYDimension = cells.GetLength(1);

            for (int i = 0; i < numXDimension; i++)
            {
                for (int j = 0; j < numYDimension; j++)
                {
                    Cell cell = cells[i, j];
                    if (cell.Generator != null &&
                        cell.Generator.GeneratorType == GeneratorType.Cat &&
                        !cell.IsUnderBlockers())
                        catGenerators.Add(cell.Generator as CatGenerator);
                }
            }

            catGenerators.ShuffleViaGameRandom();

            foreach (CatGenerator generator in catGenerators)
            {
                // A generator with no valid neighbour is skipped without calling TryToGenerate.
                List<ItemCoords> availableCoords = GetAvailableCoordsForMove(generator);
                if (availableCoords.Count == 0)
                    continue;

                int randomValue = GameRandom.Range(0, availableCoords.Count);
                ItemCoords targetCoords = availableCoords[randomValue];
                // The chosen item's coordinates are passed to the generator as the landing target.
                CatGenerationSettings settings = new CatGenerationSettings(targetCoords);

                BaseItem generatedItem = generator.TryToGenerate(settings);
                // A null result means the generator produced nothing, so no jump is started or
                // awaited.
                if (generatedItem != null)
                {
                    Cat cat = generatedItem as Cat;

                    _jumpingCats++;
                    cat.JumpFromBox(OnCatJumpFinished);
                }
            }

            while (_jumpingCats > 0)
                yield return new WaitForEndOfFrame();

            IsCompleted = true;
        }

        private void OnCatJumpFinished()
        {
            _jumpingCats--;
        }

        /// <summary>
        /// Scans the 3x3 block around the generator, skipping the generator's own cell and anything
        /// off the field.
        /// </summary>
        private List<ItemCoords> GetAvailableCoordsForMove(CatGenerator generator)
        {
            ItemCoords catGeneratorCoords = generator.Coords;
            List<ItemCoords> itemCoords = new List<ItemCoords>();

            for (int i = catGeneratorCoords.I - 1; i <= catGeneratorCoords.I + 1; i++)
            {
                // The same bounds check is used for both axes.
                if (!_fieldModel.IsCorrectCoord(i))
                    continue;

                for (int j = catGeneratorCoords.J - 1; j <= catGeneratorCoords.J + 1; j++)
                {
                    if (!_fieldModel.IsCorrectCoord(j) ||
                        (i == catGeneratorCoords.I && j == catGeneratorCoords.J))
                        continue;

                    Cell cell = _fieldModel.GetCell(i, j);

                    // A neighbour counts only if it holds an item that is not in a hole or under
                    // blockers, and whose type is in the cat mechanic's list (bombs and tiles in
                    // CatMechanic).
                    if (cell.Item == null || cell.IsAnyHole() || cell.IsUnderBlockers() ||
                        !_catMechanic.GetAvailableMainItemsForMove().Contains(cell.Item.ItemType))
                        continue;

                    itemCoords.Add(cell.Item.Coords);
                }
            }

            return itemCoords;
        }
    }
}
