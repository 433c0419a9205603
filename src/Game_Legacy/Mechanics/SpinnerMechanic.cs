/*
 * Rotates square spinner regions of the field by a quarter turn on every third Execute call.
 * Initialize must run first: it maps each SpinnerGroup to the spinner-cell substrates inside its
 * square, and Execute walks that map, calling onFieldChanged and rotating each non-empty group in
 * turn. Rotate parents the region's items under a temporary pivot object and tweens it 90 degrees.
 * It then returns the items to the pool view's parent, rewrites their Coords and moves the Cell
 * objects in _field.Cells using GetRotationMatrix.
 */
using DG.Tweening;
using Game_Legacy.GameField;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Sounds;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils.Extensions.Coroutines;

namespace Game_Legacy.Mechanics
{
    public class SpinnerMechanic : BaseMechanic
    {
        /// <summary>
        /// Rotation happens on calls 3, 6, 9 and so on; the counter goes back to 0 on reaching this
        /// value.
        /// </summary>
        private const int ROTATION_TURN = 3;
        
        private readonly IField _field;

        /// <summary>
        /// A group gets an entry, possibly empty, only if the field has at least one spinner-cell
        /// substrate.
        /// </summary>
        private Dictionary<SpinnerGroup, List<SpinnerCell>> _spinnerGroups;
        
        private ItemsPoolView _itemsPoolView;
        private int _turn;
        
        public SpinnerMechanic(IField field, ItemsPoolView itemsPoolView)
        {
            _field = field;
            _itemsPoolView = itemsPoolView;
        }

        public override MechanicType MechanicType => MechanicType.Spinner;

        public override void Initialize()
        {
            base.Initialize();
            // Each spinner-cell substrate is added only to the group whose region contains it.
            var substrates = _field.GetAllSubstrates<SpinnerCell>(ItemId.SpinnerCell);
            _spinnerGroups = new Dictionary<SpinnerGroup, List<SpinnerCell>>();
            foreach (var spinnerGroup in _field.Spinners)
            {
                foreach (var substrate in substrates)
                {
                    if (!_spinnerGroups.ContainsKey(spinnerGroup))
                    {
                        _spinnerGroups.Add(spinnerGroup, new List<SpinnerCell>());
                    }
                    var data = spinnerGroup.SpinnerGroupData;
                    // The region is Column in [Col, Col + Size) and Row in [Row, Row + Size); Col
                    // 2, Row 1, Size 3 gives Columns 2–4 and Rows 1–3.
                    if (substrate.Coords.Column < data.Col || substrate.Coords.Column >= data.Col + data.Size ||
                        substrate.Coords.Row < data.Row || substrate.Coords.Row >= data.Row + data.Size)
                    {
                        continue;
                    }
                    _spinnerGroups[spinnerGroup].Add(substrate);
                }
            }
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            if (++_turn == ROTATION_TURN)
            {
                _turn = 0;
                foreach (var spinnerGroupPair in _spinnerGroups)
                {
                    var spinnerGroup = spinnerGroupPair.Key;
                    var spinnerCells = spinnerGroupPair.Value;
                    // Rotate reads spinnerCells[0], so empty groups must be skipped.
                    if (spinnerCells.Count == 0)
                    {
                        continue;
                    }
                    onFieldChanged();
                    yield return Rotate(spinnerGroup, spinnerCells).Execute();
                }
            }

            IsCompleted = true;
        }

        private IEnumerator Rotate(SpinnerGroup spinnerGroup, List<SpinnerCell> spinnerCells)
        {
            var maxCell = spinnerCells[0];
            var minCell = spinnerCells[0];
            
            // Finds the cell with the largest Column and Row and the one with the smallest; in a
            // filled example region these are (4,3) and (2,1), and the pivot sits midway between
            // their positions.
            foreach (var substrate in spinnerCells)
            {
                if (substrate.Coords.Column >= maxCell.Coords.Column)
                {
                    if (substrate.Coords.Row >= maxCell.Coords.Row)
                    {
                        maxCell = substrate;
                    }
                }
                if (substrate.Coords.Column <= minCell.Coords.Column)
                {
                    if (substrate.Coords.Row <= minCell.Coords.Row)
                    {
                        minCell = substrate;
                    }
                }
            }
            
            var rotationBackground = new GameObject("RotationBackground");
            rotationBackground.transform.position = (minCell.transform.position + maxCell.transform.position) / 2;

            var allBaseItems = new List<BaseItem>();
            // Keeps each Cell's pre-rotation Coords so it can be moved in the array after the
            // tween.
            var cells = new Dictionary<Cell, Coords>();
            foreach (var spinnerCell in spinnerCells)
            {
                var cell = _field.GetCell(spinnerCell.Coords);
                cells.Add(cell, spinnerCell.Coords);
                // cell.Item may be null, hence the null checks below; the SpinnerCell substrate is
                // included and turns with the pivot.
                allBaseItems.Add(cell.Item);
                allBaseItems.AddRange(cell.Blockers.Values);
                allBaseItems.AddRange(cell.Substrates.Values);
            }

            foreach (var baseItem in allBaseItems)
            {
                if (baseItem == null)
                {
                    continue;
                }
                baseItem.transform.SetParent(rotationBackground.transform);
            }

            var rotation = spinnerGroup.SpinnerGroupData.Clockwise ? -90 : 90;
            
            rotationBackground.transform.DORotate(new Vector3(0, 0, rotation), 0.7f).SetEase(Ease.InOutBack)
                .OnUpdate(() =>
                {
                    foreach (var baseItem in allBaseItems)
                    {
                        if (baseItem == null)
                        {
                            continue;
                        }
                        if (RotationDisabled(baseItem))
                        {
                            continue;
                        }

                        baseItem.transform.rotation = Quaternion.identity;
                    }
                });
            SoundsPlayer.Play(SoundId.Rotation);
            // Waits a little longer than the 0.7 s tween so it has finished before coordinates
            // change.
            yield return new WaitForSeconds(0.75f);

            var rotationMatrix = GetRotationMatrix(spinnerGroup);

            foreach (var baseItem in allBaseItems)
            {
                if (baseItem == null)
                {
                    continue;
                }
                baseItem.transform.SetParent(_itemsPoolView.ItemsParent);
                // Everything except spinner cells gets its rotation reset, so skulls turned during
                // the tween end upright.
                baseItem.Coords = rotationMatrix[baseItem.Coords.Column, baseItem.Coords.Row];
                if (baseItem.ItemId != ItemId.SpinnerCell)
                {
                    baseItem.transform.rotation = Quaternion.identity;
                }
            }

            // Writes each Cell into the slot of its rotated coordinates.
            foreach (var cell in cells)
            {
                var newCoords = rotationMatrix[cell.Value.Column, cell.Value.Row];
                _field.Cells[newCoords.Column, newCoords.Row] = cell.Key;
            }

            UnityEngine.Object.Destroy(rotationBackground);
        }

        /// <summary>
        /// Maps [Column, Row] to new Coords, identity outside the square; with Col 2, Row 1, Size 3
        /// clockwise, (2,1)→(4,1)→(4,3)→(2,3)→(2,1), while counter-clockwise sends (2,1) to (2,3).
        /// </summary>
        private Coords[,] GetRotationMatrix(SpinnerGroup spinnerGroup)
        {
            var spinnerSize = spinnerGroup.SpinnerGroupData.Size;
            var cellsRows = _field.Cells.GetLength(0);
            var cellsColumns = _field.Cells.GetLength(1);
            
            var rotationMatrix = new Coords[cellsRows, cellsColumns];

            var startColumn = spinnerGroup.SpinnerGroupData.Col;
            var startRow = spinnerGroup.SpinnerGroupData.Row;
            
            for (var row = 0; row < cellsRows; row++)
            {
                for (var column = 0; column < cellsColumns; column++)
                {
                    
                    // Here row holds a Column value and column a Row value, the first and second
                    // index of Cells.
                    if (row >= startColumn && row < startColumn + spinnerSize && 
                    column >= startRow && column < startRow + spinnerSize)
                    {
                        rotationMatrix[row, column] = spinnerGroup.SpinnerGroupData.Clockwise
                            ? new Coords(spinnerSize - column + startRow - 1 + startColumn, row - startColumn + startRow)
                            : new Coords(column - startRow + startColumn, spinnerSize - row + startColumn - 1 + startRow);
                    }
                    else
                    {
                        rotationMatrix[row, column] = new Coords(row, column);
                    }
                }
            }

            return rotationMatrix;
        }

        /// <summary>
        /// Items that turn with the pivot during the tween instead of being held upright.
        /// </summary>
        private static bool RotationDisabled(BaseItem baseItem)
        {
            return baseItem.ItemId == ItemId.SpinnerCell || baseItem.ItemId == ItemId.Skull;
        }
    }
}
