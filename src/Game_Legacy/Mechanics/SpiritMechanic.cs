/*
 * Moves spirit items onto same-coloured neighbouring items in rounds and collects spirits that
 * have no moves left. Execute gathers the spirits that are not under blockers. In each round,
 * every spirit with moves left picks a random target among its eight neighbours that no earlier
 * spirit in the round has claimed. Execute then waits on _movingSpirits, which
 * OnSpiritMoveFinished decrements, before collecting finished spirits and waiting on
 * _collectingSpirits in the same way. OnSpiritMoveFinished places the spirit in the target cell,
 * completes the replaced item's task, returns that item to the pool and fires the collected-tile
 * signal with the spirit's colour. The pass ends after the first round in which no spirit moved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game_Legacy.GameField;
using Game_Legacy.Mechanics.Signals;
using Match3.Random;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Sounds;
using UnityEngine;

namespace Game_Legacy.Mechanics
{
    public class SpiritMechanic : BaseMechanic
    {
        private readonly IField _field;
        private readonly IItemsPool _itemsPool;
        private readonly SpiritCollectedTileSignal _spiritCollectedTileSignal;
        /// <summary>
        /// Count of moves started but not yet finished; Execute polls it once per frame.
        /// </summary>
        private int _movingSpirits;
        /// <summary>
        /// Count of collections started but not yet finished, polled the same way.
        /// </summary>
        private int _collectingSpirits;

        public SpiritMechanic(IField field, IItemsPool itemsPool, SpiritCollectedTileSignal spiritCollectedTileSignal)
        {
            _field = field;
            _itemsPool = itemsPool;
            _spiritCollectedTileSignal = spiritCollectedTileSignal;
        }

        public override MechanicType MechanicType
        {
            get { return MechanicType.Spirit; }
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            List<Spirit> spirits = GetMovableSpirits();
            // With no spirits the mechanic completes at once, without signalling a field change.
            if (spirits.Count == 0)
            {
                IsCompleted = true;
                yield break;
            }

            _movingSpirits = 0;
            _collectingSpirits = 0;

            while (true)
            {
                // Targets claimed in this round; the list is rebuilt each round, so a cell claimed
                // now can be used in the next round.
                List<Coords> alreadyUsedTargets = new List<Coords>();
                bool isSpiritMoved = false;
                foreach (Spirit spirit in spirits)
                {
                    if (spirit.CurrentMoves == 0)
                    {
                        continue;
                    }

                    List<Coords> availableMoves = GetAvailableMoves(spirit);
                    availableMoves.RemoveAll(c => alreadyUsedTargets.Contains(c));
                    if (availableMoves.Count == 0)
                    {
                        continue;
                    }

                    // All of this spirit's candidates are claimed, not just the chosen one, so
                    // later spirits in the same round cannot take any of them. Example: spirit A
                    // can reach (2,3) and (3,3), and spirit B can reach (3,3) and (4,3); after A
                    // moves, B is left with only (4,3).
                    alreadyUsedTargets.AddRange(availableMoves);
                    isSpiritMoved = true;
                    _movingSpirits++;
                    // Picks a random index into the remaining candidates through Match3Random.
                    Coords targetCoords = availableMoves[Match3Random.Range(0, availableMoves.Count)];
                    spirit.Move(targetCoords, OnSpiritMoveFinished);
                }

                // One field-change report and one move sound per round, however many spirits
                // moved.
                if (_movingSpirits > 0)
                {
                    onFieldChanged.Invoke();
                    SoundsPlayer.Play(SoundId.SpiritMove);
                }

                // Frame-polling wait that ends only after every move callback has decremented the
                // counter.
                while (_movingSpirits > 0)
                {
                    yield return new WaitForEndOfFrame();
                }

                // Checked in every round, including one in which nothing moved, so spirits whose
                // moves are at zero are collected before the loop ends.
                List<Spirit> collectableSpirits = spirits.FindAll(c => c.CurrentMoves == 0);
                if (collectableSpirits.Count > 0)
                {
                    // Collected spirits leave the list, so later rounds neither move nor collect
                    // them again.
                    spirits.RemoveAll(c => collectableSpirits.Contains(c));
                    foreach (Spirit spirit in collectableSpirits)
                    {
                        _collectingSpirits++;
                        spirit.Collect(OnSpiritCollectFinished);
                    }

                    while (_collectingSpirits > 0)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }

                // The loop ends after the first round with no move; collection for that round has
                // already happened.
                if (!isSpiritMoved)
                {
                    break;
                }
            }

            IsCompleted = true;
        }

        private void OnSpiritCollectFinished()
        {
            _collectingSpirits--;
        }

        /// <summary>
        /// Callback for a finished move. The old cell is cleared before the spirit's coords change,
        /// and the counter drops last, so Execute resumes only after the spirit is in its new cell.
        /// </summary>
        private void OnSpiritMoveFinished(Spirit spirit, Coords targetCoords)
        {
            _field.GetCell(spirit.Coords).Item = null;

            spirit.Coords = targetCoords;

            Cell targetCell = _field.GetCell(targetCoords);
            BaseItem targetItem = targetCell.Item;
            // The replaced item counts toward tasks and loses any mark before it goes back to the
            // pool.
            targetItem.TryToCompleteTask();
            MarkedItem markedItem = targetItem as MarkedItem;
            if (markedItem != null)
            {
                markedItem.ClearMark();
            }
            _itemsPool.ReleaseItem(targetItem);
            targetCell.Item = spirit;

            _spiritCollectedTileSignal.Fire(spirit.Color);

            _movingSpirits--;
        }

        /// <summary>
        /// Scans the whole grid, first index as column, and keeps spirits whose cells are not under
        /// blockers.
        /// </summary>
        private List<Spirit> GetMovableSpirits()
        {
            List<Spirit> result = new List<Spirit>();
            Cell[,] cells = _field.Cells;
            int columns = cells.GetLength(0);
            int rows = cells.GetLength(1);
            for (int x = 0; x < columns; x++)
            {
                for (int y = 0; y < rows; y++)
                {
                    Cell cell = cells[x, y];
                    if (cell.Item != null && cell.Item.ItemId == ItemId.Spirit && !cell.IsUnderBlockers())
                    {
                        result.Add(cell.Item as Spirit);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks all eight neighbours in a fixed order; out-of-range coords are dropped in
        /// CheckCellForMove.
        /// </summary>
        private List<Coords> GetAvailableMoves(Spirit spirit)
        {
            List<Coords> result = new List<Coords>();
            int column = spirit.Coords.Column;
            int row = spirit.Coords.Row;
            Cell fromCell = _field.GetCell(column, row);
            ItemColor spiritColor = spirit.GetColorableProperty().Color;
            
            CheckCellForMove(column - 1, row - 1, fromCell, result, spiritColor);
            CheckCellForMove(column, row - 1, fromCell, result, spiritColor);
            CheckCellForMove(column + 1, row - 1, fromCell, result, spiritColor);
            CheckCellForMove(column - 1, row, fromCell, result, spiritColor);
            CheckCellForMove(column + 1, row, fromCell, result, spiritColor);
            CheckCellForMove(column - 1, row + 1, fromCell, result, spiritColor);
            CheckCellForMove(column, row + 1, fromCell, result, spiritColor);
            CheckCellForMove(column + 1, row + 1, fromCell, result, spiritColor);

            return result;
        }

        /// <summary>
        /// Adds the cell when it holds a Bomb, Owl or Tile that is not under blockers, is not a
        /// SuperLong super, has the spirit's colour and has no edge between it and the spirit's
        /// cell.
        /// </summary>
        private void CheckCellForMove(int column, int row, Cell fromCell, List<Coords> result, ItemColor spiritColor)
        {
            if (!_field.IsCorrectCoords(column, row))
            {
                return;
            }

            Cell cell = _field.Cells[column, row];
            if (cell.Item == null || cell.IsUnderBlockers() || !_availableMainItemsForMove.Contains(cell.Item.ItemId))
            {
                return;
            }

            ISuperable superableProperty = cell.Item.GetSuperableProperty();
            if (superableProperty != null && superableProperty.SuperId == SuperId.SuperLong)
            {
                return;
            }

            IColorable colorableProperty = cell.Item.GetColorableProperty();
            if (colorableProperty == null || colorableProperty.Color != spiritColor)
            {
                return;
            }

            Cell currentCell = _field.GetCell(column, row);
            if (_field.ContainsEdgesBetweenCoords(currentCell.Coords, fromCell.Coords))
            {
                return;
            }

            if (!_availableMainItemsForMove.Contains(cell.Item.ItemId))
            {
                return;
            }

            result.Add(cell.Coords);
        }

        /// <summary>
        /// Item types a spirit may replace; static, so all instances share it.
        /// </summary>
        private static List<ItemId> _availableMainItemsForMove = new List<ItemId>
        {
            ItemId.Bomb,
            ItemId.Owl,
            ItemId.Tile
        };
    }
}
