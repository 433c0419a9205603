/*
 * Keeps the selected bonus and the last cell aimed at, and marks the cells that bonus would hit
 * with aim cells from a pool. Selecting or unselecting a bonus clears the target and the marks. A
 * click or enter signal while a bonus other than the mixer is selected moves the target and
 * redraws the marks. The use signal hands the bonus and target to the bonuses manager. Initialize
 * must subscribe before any of this can happen, and Dispose takes off the same five handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Match3.Bonuses.Aiming.Cells;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Fields.Cells.Signals;
using Scenes.Match3.Bonuses;
using Scenes.Match3.Bonuses.Signals;
using Zenject;

namespace Match3.Bonuses.Aiming
{
    /// <summary>
    /// While a bonus is selected, the cell the player presses or drags over is the bonus's target:
    /// the cells the bonus will hit light up (one cell, its column, its row and column, the rhombus
    /// around it; the mixer needs no target). The description's use button uses the bonus there.
    /// </summary>
    public class Aimer : IInitializable, IDisposable
    {
        private readonly Field _field;
        private readonly IBonusesManager _bonusesManager;
        private readonly AimCellsPool _aimCellsPool;
        private CellHasBeenClicked _cellHasBeenClicked;
        private CellHasBeenEntered _cellHasBeenEntered;
        private BonusNodeHasBeenSelected _bonusNodeHasBeenSelected;
        private BonusNodeHasBeenUnselected _bonusNodeHasBeenUnselected;
        private UseSelectedBonus _useSelectedBonus;

        /// <summary>
        /// Aim cells on show now; HideAimCells hands each back to the pool and empties the list.
        /// </summary>
        private readonly List<AimCell> _aimCells = new List<AimCell>();
        /// <summary>
        /// While this is None, Aim and OnUseSelectedBonus do nothing.
        /// </summary>
        private BonusId _bonusId = BonusId.None;
        /// <summary>
        /// Stays null after a selection until a cell is clicked or entered.
        /// </summary>
        private Cell _target;

        public Aimer(Field field, IBonusesManager bonusesManager, AimCellsPool aimCellsPool,
            CellHasBeenClicked cellHasBeenClicked, CellHasBeenEntered cellHasBeenEntered,
            BonusNodeHasBeenSelected bonusNodeHasBeenSelected, BonusNodeHasBeenUnselected bonusNodeHasBeenUnselected,
            UseSelectedBonus useSelectedBonus)
        {
            _field = field;
            _bonusesManager = bonusesManager;
            _aimCellsPool = aimCellsPool;
            _cellHasBeenClicked = cellHasBeenClicked;
            _cellHasBeenEntered = cellHasBeenEntered;
            _bonusNodeHasBeenSelected = bonusNodeHasBeenSelected;
            _bonusNodeHasBeenUnselected = bonusNodeHasBeenUnselected;
            _useSelectedBonus = useSelectedBonus;
        }

        public void Initialize()
        {
            // Aim listens to both click and enter, so dragging across the field retargets at each
            // new cell.
            _cellHasBeenClicked += Aim;
            _cellHasBeenEntered += Aim;
            _bonusNodeHasBeenSelected += OnBonusNodeHasBeenSelected;
            _bonusNodeHasBeenUnselected += OnBonusNodeHasBeenUnselected;
            _useSelectedBonus += OnUseSelectedBonus;
        }

        public void Dispose()
        {
            _cellHasBeenClicked -= Aim;
            _cellHasBeenEntered -= Aim;
            _bonusNodeHasBeenSelected -= OnBonusNodeHasBeenSelected;
            _bonusNodeHasBeenUnselected -= OnBonusNodeHasBeenUnselected;
            _useSelectedBonus -= OnUseSelectedBonus;
        }

        private void OnBonusNodeHasBeenSelected(BonusId bonusId)
        {
            _bonusId = bonusId;
            _target = null;
            HideAimCells();
        }

        private void OnBonusNodeHasBeenUnselected()
        {
            _bonusId = BonusId.None;
            _target = null;
            HideAimCells();
        }

        private void Aim(Cell cell)
        {
            // The mixer never gets a target, so _target stays null for it.
            if (_bonusId == BonusId.None || _bonusId == BonusId.Mixer)
                return;

            _target = cell;
            // Old marks go back to the pool before new ones are taken, so only the current
            // target's cells show.
            HideAimCells();

            var cells = GetTargetCells(cell);
            for (var i = 0; i < cells.Count; i++)
            {
                var aimCell = _aimCellsPool.Get();
                aimCell.transform.position = cells[i].transform.position;
                // Each aim cell gets its index and the total: a set of 9 cells passes 0 to 8, each
                // with 9.
                aimCell.Show(true, i, cells.Count);
                _aimCells.Add(aimCell);
            }
        }

        /// <summary>
        /// The mixer is used at once; the other bonuses need a target first.
        /// </summary>
        private void OnUseSelectedBonus()
        {
            // && binds before ||, so this returns when no bonus is selected, or when a bonus other
            // than the mixer has no target yet; a mixer with a null target goes on.
            if (_bonusId == BonusId.None || _bonusId != BonusId.Mixer && _target == null)
                return;

            var bonusId = _bonusId;
            var target = _target;
            // Only the marks are hidden; _bonusId and _target keep their values after use.
            HideAimCells();
            _bonusesManager.UseBonus(bonusId, target, null);
        }

        private List<Cell> GetTargetCells(Cell cell)
        {
            switch (_bonusId)
            {
                case BonusId.Line:
                    return _field.GetColumn(cell.Coords.Column);
                case BonusId.CrossLines:
                    // Union keeps the crossing cell once, so a column of 9 and a row of 9 give 17
                    // cells.
                    return _field.GetColumn(cell.Coords.Column).Union(_field.GetRow(cell.Coords.Row)).ToList();
                case BonusId.Rhombus:
                    return _field.GetRhombus(cell.Coords);
                default:
                    // Any other bonus marks just the target cell; the mixer never gets here, since
                    // Aim returns first.
                    return new List<Cell> {cell};
            }
        }

        private void HideAimCells()
        {
            foreach (var aimCell in _aimCells)
            {
                // Each aim cell is hidden before it goes back to the pool.
                aimCell.Show(false);
                _aimCellsPool.Release(aimCell);
            }

            _aimCells.Clear();
        }
    }
}
