/*
 * Lets each cat generator not under a blocker release one cat per turn onto a random neighbouring
 * cell. Generators are gathered from the whole field and shuffled. For each one, the eight
 * surrounding cells are filtered, a target is chosen with the match-3 random source, and the
 * generator is asked to produce a cat with that target in its settings. Each produced cat starts
 * its jump out of the box, and the coroutine waits for all jump callbacks before setting
 * IsCompleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game_Legacy.GameField;
using Scenes.Match3.Fields;
using UnityEngine;

namespace Game_Legacy.Mechanics
{
    public class CatGenerationMechanic : BaseMechanic
    {
        private readonly IField _field;
        private readonly ICatMechanic _catMechanic;

        /// <summary>
        /// Count of cats still jumping; raised per generated cat and lowered by OnCatJumpFinished.
        /// </summary>
        private int _jumpingCats;

        #region IMechanic implementation

        public override MechanicType MechanicType { get { return MechanicType.CatGeneration; } }

        public CatGenerationMechanic(IField field,
            ICatMechanic catMechanic)
        {
            _field = field;
            _catMechanic = catMechanic;
        }

        public override IEnumerator Execute(Action onFieldChanged)
		{
            _jumpingCats = 0;

            var catGenerators = new List<CatGenerator>();

            var cells = _field.Cells;
            for (int row = 0; row < cells.GetLength(0); row++)
            {
                for (int column = 0; column < cells.GetLength(1); column++)
                {
                    var cell = cells[row, column];

                    if (cell.Generator != null &&
                        cell.Generator.GeneratorType == GeneratorType.Cat &&
                        !cell.IsUnderBlockers())
                    {
                        catGenerators.Add(cell.Generator as CatGenerator);
                    }
                }
            }

            catGenerators.Match3RandomShuffle();

            foreach (var generator in catGenerators)
            {
                // Computed per generator inside the loop, so changes made by generators earlier in
                // the shuffled order are already visible.
                var availableCoords = GetAvailableCoordsForMove(generator);

                // A generator with no valid neighbour is skipped this turn and produces nothing.
                if (availableCoords.Count == 0)
                {
                    continue;
                }

                var randomCoords = availableCoords[Match3.Random.Match3Random.Range(0, availableCoords.Count)];

                var catGenerationSettings = new CatGenerationSettings(randomCoords);

                var cat = generator.TryToGenerate(catGenerationSettings);

                // TryToGenerate may return null, in which case no jump is started and the counter
                // stays unchanged.
                if (cat != null)
                {
                    var castedCat = cat as Cat;

                    _jumpingCats++;

                    castedCat.JumpFromBox(OnCatJumpFinished);
                }
            }
            
            while (_jumpingCats > 0)
            {
                yield return new WaitForEndOfFrame();
            }

            IsCompleted = true;
        }

        #endregion

        private void OnCatJumpFinished()
        {
            _jumpingCats--;
        }

        /// <summary>
        /// Checks all eight neighbours, diagonals included; cells outside the field are dropped by
        /// CheckCellForMove.
        /// </summary>
        private List<Coords> GetAvailableCoordsForMove(CatGenerator generator)
        {
            var generatorCoords = generator.Coords;
            
            var availableCoords = new List<Coords>();

            var column = generatorCoords.Column;
            var row = generatorCoords.Row;

            var fromCell = _field.GetCell(column, row);

            CheckCellForMove(column - 1, row - 1, fromCell, availableCoords);
            CheckCellForMove(column, row - 1, fromCell, availableCoords);
            CheckCellForMove(column + 1, row - 1, fromCell, availableCoords);

            CheckCellForMove(column - 1, row, fromCell, availableCoords);
            CheckCellForMove(column + 1, row, fromCell, availableCoords);

            CheckCellForMove(column - 1, row + 1, fromCell, availableCoords);
            CheckCellForMove(column, row + 1, fromCell, availableCoords);
            CheckCellForMove(column + 1, row + 1, fromCell, availableCoords);

            return availableCoords;
        }

        private void CheckCellForMove(int column,
            int row,
            GameField.Cell fromCell,
            List<Coords> result)
        {
            // Coordinates off the field are rejected before any cell lookup.
            if (!_field.IsCorrectCoords(column, row))
            {
                return;
            }

            var cell = _field.Cells[column, row];

            // The target must hold an item whose id is in the cat mechanic's allowed list, and
            // must be neither a hole nor under a blocker.
            if (cell.Item == null || 
                cell.IsAnyHole() ||
                cell.IsUnderBlockers() ||
                !_catMechanic
                    .GetAvailableMainItemsForMove()
                    .Contains(cell.Item.ItemId))
            {
                return;
            }

            var fieldCell = _field.GetCell(column, row);

            // An edge between the generator's cell and the neighbour blocks the jump, diagonals
            // included.
            if (_field.ContainsEdgesBetweenCoords(fieldCell.Coords, fromCell.Coords))
            {
                return;
            }

            result.Add(cell.Coords);
        }
    }
}
