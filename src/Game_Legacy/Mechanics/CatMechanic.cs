/*
 * Makes silver and gold cats on the field jump each turn to a random neighbouring cell holding a
 * bomb or a tile. GetCats finds cells with a cat blocker, drops those that also hold a blocker
 * ranked above the cat in ItemsConstants.Priorities, and keeps only the requested cat types.
 * MoveCats then handles one cat at a time: it picks a target from the eight neighbours, moves the
 * cat blocker in the field, starts its jump and calls onFieldChanged. It finally waits until every
 * jump callback has fired before setting IsCompleted. The same allowed-item list is handed to
 * other code through GetAvailableMainItemsForMove.
 */
using Game_Legacy.GameField;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions.Coroutines;

namespace Game_Legacy.Mechanics
{
    public class CatMechanic : BaseMechanic, ICatMechanic
    {
        private readonly IField _field;
        private readonly ItemsPriority _itemsPriority;
        
        /// <summary>
        /// Raised per jumping cat and lowered by OnCatMoveFinished; MoveCats waits for it to reach
        /// zero.
        /// </summary>
        private int _movingCats;

        /// <summary>
        /// Static, so all instances share one list.
        /// </summary>
        private static List<ItemId> _availableMainItemsForMove = new List<ItemId>
        {
            ItemId.Bomb,
            ItemId.Tile,
        };

        #region IMechanic implementation

        public override MechanicType MechanicType { get { return MechanicType.Cat; } }

        public CatMechanic(IField field,
            ItemsPriority itemsPriority)
        {
            _field = field;
            _itemsPriority = itemsPriority;
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            var cats = GetCats(new List<CatType>
            {
                CatType.Silver,
                CatType.Gold,
            });

            yield return MoveCats(cats, onFieldChanged)
                .Execute(ExecutingSpace.Local);
        }
        #endregion

        public List<ItemId> GetAvailableMainItemsForMove()
        {
            // Returns the shared list itself, so a caller that changes it also changes the targets
            // this class accepts.
            return _availableMainItemsForMove;
        }

        protected IEnumerator MoveCats(List<Cat> cats, Action onFieldChanged)
        {
            foreach (var cat in cats)
            {
                var availableCoords = GetAvailableMoves(cat);

                if (availableCoords.Count == 0)
                {
                    continue;
                }

                _movingCats++;

                var randomCoords = availableCoords[Match3.Random.Match3Random.Range(0, availableCoords.Count)];

                // The field is updated before the jump animation, so the next cat's
                // GetAvailableMoves already sees this cat's move.
                _field.MoveBlocker(cat, randomCoords);
                cat.Jump(randomCoords, OnCatMoveFinished);

                // Invoked once per moved cat, not once per turn.
                onFieldChanged();
            }

            while (_movingCats > 0)
            {
                yield return new WaitForEndOfFrame();
            }

            IsCompleted = true;
        }

        protected List<Cat> GetCats(List<CatType> catTypes)
        {
            List<Cat> result = new List<Cat>();

            // Conditions holds the item ids whose priority value is greater than the cat's. For
            // example, with the cat at 3, ids at 4 and 5 qualify while ids at 3 or below do not.
            var catDamageOrder = _itemsPriority.GetPriority(ItemId.Cat);
            var conditions = ItemsConstants
                .Priorities
                .ToList()
                .FindAll(c => c.Value > catDamageOrder)
                .Select(c => c.Key);

            var cells = _field.Cells;
            for (int row = 0; row < cells.GetLength(0); row++)
            {
                for (int column = 0; column < cells.GetLength(1); column++)
                {
                    var cell = cells[row, column];

                    if (!cell.Blockers.ContainsKey(ItemId.Cat))
                    {
                        continue;
                    }

                    bool containsDamageItem = false;
                    foreach (var blocker in cell.Blockers)
                    {
                        if (conditions.Contains(blocker.Key))
                        {
                            containsDamageItem = true;
                        }
                    }

                    // A cat sharing its cell with such a blocker is left out and does not move
                    // this turn.
                    if (containsDamageItem)
                    {
                        continue;
                    }

                    var cat = cell.Blockers[ItemId.Cat] as Cat;

                    // Only the cat types passed in are kept; Execute asks for Silver and Gold.
                    if (!catTypes.Contains(cat.CatType))
                    {
                        continue;
                    }

                    result.Add(cat);
                }
            }

            return result;
        }

        private void OnCatMoveFinished()
        {
            _movingCats--;
        }

        private List<Coords> GetAvailableMoves(Cat cat)
        {
            var availableMoves = new List<Coords>();

            var catColumn = cat.Coords.Column;
            var catRow = cat.Coords.Row;

            var fromCell = _field.GetCell(catColumn, catRow);

            CheckCellForMove(catColumn - 1, catRow - 1, fromCell, availableMoves);
            CheckCellForMove(catColumn, catRow - 1, fromCell, availableMoves);
            CheckCellForMove(catColumn + 1, catRow - 1, fromCell, availableMoves);

            CheckCellForMove(catColumn - 1, catRow, fromCell, availableMoves);
            CheckCellForMove(catColumn + 1, catRow, fromCell, availableMoves);

            CheckCellForMove(catColumn - 1, catRow + 1, fromCell, availableMoves);
            CheckCellForMove(catColumn, catRow + 1, fromCell, availableMoves);
            CheckCellForMove(catColumn + 1, catRow + 1, fromCell, availableMoves);

            return availableMoves;
        }

        private void CheckCellForMove(int column,
            int row,
            GameField.Cell fromCell,
            List<Coords> result)
        {
            if (!_field.IsCorrectCoords(column, row))
            {
                return;
            }

            var cell = _field.Cells[column, row];

            if (cell.Item == null ||
                cell.IsAnyHole() ||
                cell.IsUnderBlockers())
            {
                return;
            }

            var fieldCell = _field.GetCell(column, row);

            if (_field.ContainsEdgesBetweenCoords(fieldCell.Coords, fromCell.Coords))
            {
                return;
            }

            // Only bomb and tile cells are valid targets, checked after the hole, blocker and edge
            // tests.
            if (!_availableMainItemsForMove.Contains(cell.Item.ItemId))
            {
                return;
            }

            result.Add(cell.Coords);
        }
    }
}
