/*
 * Rotates square groups of spinner cells a quarter turn on every third run. Initialize assigns
 * each spinner cell to every spinner group whose square contains it. On a rotating run, Rotate
 * parents each cell's item, blockers and substrates to a temporary pivot at the square's centre
 * and tweens the pivot by 90 degrees. It then reparents everything, renumbers each object's Coords
 * through GetRotationMatrix and moves the Cell objects in the field model's grid to their new
 * slots. _turn lives on the instance, so the count carries over from one run to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Game.Field;
using Sound;
using UnityEngine;

namespace Game.Mechanics
{
    public class SpinnerMechanic : BaseMechanic
    {
        /// <summary>
        /// Number of runs per rotation. With 3, runs 1 and 2 do nothing, and run 3 rotates and
        /// resets the counter to 0.
        /// </summary>
        private const int ROTATION_TURN = 3;
        private readonly IFieldModel _fieldModel;

        /// <summary>
        /// Built in Initialize; maps each spinner group to the spinner cells that lie inside its
        /// square.
        /// </summary>
        private Dictionary<SpinnerGroup, List<SpinnerCell>> _spinnerGroups;
        private ItemsPoolView _itemsPoolView;
        private int _turn = 0;
        
        public SpinnerMechanic(IFieldModel fieldModel, ItemsPoolView itemsPoolView)
        {
            _fieldModel        = fieldModel;
            _itemsPoolView     = itemsPoolView;
        }

        public override MechanicType MechanicType => MechanicType.Spinner;

        public override void Initialize()
        {
            base.Initialize();
            
            // Each spinner group receives only the spinner cells inside its own square.
            List<SpinnerCell> spinnerCells = _fieldModel.GetAllSubstrates<SpinnerCell>(ItemType.SpinnerCell);

            _spinnerGroups = new Dictionary<SpinnerGroup, List<SpinnerCell>>();
            foreach (var spinner in _fieldModel.Spinners)
            {
                foreach (var spinnerCell in spinnerCells)
                {
                    
                    // A group gets a list, possibly empty, as soon as the field has at least one
                    // spinner cell; with none, the dictionary stays empty.
                    if (_spinnerGroups.ContainsKey(spinner) == false)
                    {
                        _spinnerGroups.Add(spinner, new List<SpinnerCell>());
                    }
                    
                    var data = spinner.SpinnerGroupData;
                    if (spinnerCell.Coords.I >= data.Col && spinnerCell.Coords.I < data.Col + data.Size
                        && spinnerCell.Coords.J >= data.Row && spinnerCell.Coords.J < data.Row + data.Size)
                    {
                        _spinnerGroups[spinner].Add(spinnerCell);
                    }
                }
            }
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            if (++_turn == ROTATION_TURN)
            {
                _turn = 0;
                foreach (KeyValuePair<SpinnerGroup, List<SpinnerCell>> spinnerGroupPair in _spinnerGroups)
                {
                    var spinnerGroup = spinnerGroupPair.Key;
                    var spinnerCells = spinnerGroupPair.Value;
                    // Groups with no spinner cell inside their square are skipped; Rotate needs
                    // this because it reads spinnerCells[0].
                    if (spinnerCells.Count == 0)
                    {
                        continue;
                    }
                    
                    // onFieldChanged is raised once for each group that rotates, before its
                    // rotation starts.
                    onFieldChanged?.Invoke();

                    yield return Rotate(spinnerGroup, spinnerCells).Execute();
                }
            }

            IsCompleted = true;
        }

        private IEnumerator Rotate(SpinnerGroup spinnerGroup, List<SpinnerCell> spinnerCells)
        {
            var maxCell = spinnerCells[0];
            var minCell = spinnerCells[0];
            foreach (var spinnerCell1 in spinnerCells)
            {
                if (spinnerCell1.Coords.I >= maxCell.Coords.I && spinnerCell1.Coords.J >= maxCell.Coords.J)
                {
                    maxCell = spinnerCell1;
                }

                if (spinnerCell1.Coords.I <= minCell.Coords.I && spinnerCell1.Coords.J <= minCell.Coords.J)
                {
                    minCell = spinnerCell1;
                }
            }

            // Temporary pivot object; everything in the group is parented to it so that one tween
            // turns the whole square.
            var rotationBackground = new GameObject("RotationBackground");
            rotationBackground.transform.position = (minCell.transform.position + maxCell.transform.position) / 2;
            List<BaseItem> allBaseItems = new List<BaseItem>();
            Dictionary<global::Game.Field.Cell, ItemCoords> cells = new Dictionary<global::Game.Field.Cell, ItemCoords>();

            foreach (SpinnerCell spinnerCell in spinnerCells)
            {
                global::Game.Field.Cell cell = _fieldModel.GetCell(spinnerCell.Coords);
                // Each Cell object is stored with its old coordinates before anything moves, so
                // the grid can be rewritten afterwards without reading slots that were already
                // overwritten.
                cells.Add(cell, spinnerCell.Coords);
                // Cell.Item can be null for an empty cell; null entries stay in the list and are
                // skipped later.
                allBaseItems.Add(cell.Item);
                allBaseItems.AddRange(cell.Blockers.Values);
                allBaseItems.AddRange(cell.Substrates.Values);
            }

            foreach (BaseItem baseItem in allBaseItems)
            {
                if (baseItem == null)
                {
                    continue;
                }
                baseItem.transform.SetParent(rotationBackground.transform);
            }

            // In Unity's usual 2D view a positive Z angle turns counter-clockwise, so Clockwise
            // groups use -90.
            var rotation = spinnerGroup.SpinnerGroupData.Clockwise ? -90 : 90;
            rotationBackground.transform
                .DORotate(new Vector3(0, 0, rotation), 0.7f)
                .SetEase(Ease.InOutBack)
                .OnUpdate(() =>
                {
                    // On each tween update every object except spinner cells and skulls is set
                    // back to upright world rotation, so those objects orbit the pivot without
                    // tilting; spinner cells and skulls turn with the square.
                    foreach (BaseItem baseItem in allBaseItems)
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
            SoundPlayer.Play(SoundType.Rotation);
            // Waits slightly longer than the 0.7 second tween, so the rotation has finished before
            // the coordinates change.
            yield return new WaitForSeconds(0.75f);

            var rotationMatrix = GetRotationMatrix(spinnerGroup);

            foreach (var baseItem in allBaseItems)
            {
                if (baseItem == null)
                {
                    continue;
                }
                
                // Objects go back under the shared items parent before the pivot is destroyed;
                // otherwise destroying the pivot would destroy them as its children.
                baseItem.transform.SetParent(_itemsPoolView.ItemsParent);
                // Coords are remapped from each object's old coordinates; the matrix leaves
                // coordinates outside the square unchanged.
                baseItem.Coords = rotationMatrix[baseItem.Coords.I, baseItem.Coords.J];
                // Spinner cells keep the rotation from the tween; every other object, skulls
                // included, ends upright.
                if (baseItem.ItemType != ItemType.SpinnerCell)
                {
                    baseItem.transform.rotation = Quaternion.identity;
                }
            }

            foreach (var keyValue in cells)
            {
                var coords = rotationMatrix[keyValue.Value.I, keyValue.Value.J];
                // Each Cell object is placed at its destination slot in the grid.
                _fieldModel.Cells[coords.I, coords.J] = keyValue.Key;
            }

            UnityEngine.Object.Destroy(rotationBackground);
        }

        /// <summary>
        /// Builds a map from old to new coordinates for the whole field; only entries inside the
        /// group's square differ from their own position.
        /// </summary>
        private ItemCoords[,] GetRotationMatrix(SpinnerGroup spinnerGroup)
        {
            var size = spinnerGroup.SpinnerGroupData.Size;

            var cellsColCount = _fieldModel.Cells.GetLength(0);
            var cellsRowCount = _fieldModel.Cells.GetLength(1);
            var matrix = new ItemCoords[cellsColCount, cellsRowCount];

            var groupCol = spinnerGroup.SpinnerGroupData.Col;
            var groupRow = spinnerGroup.SpinnerGroupData.Row;
            for (int col = 0; col < cellsColCount; col++)
            {
                for (int row = 0; row < cellsRowCount; row++)
                {
                    if (col >= groupCol && col < groupCol + size 
                        && row >= groupRow && row < groupRow + size)
                    {
                        // With c = col - Col and r = row - Row, clockwise sends (c, r) to
                        // (Size-1-r, c) and the other direction sends it to (r, Size-1-c).
                        // Example: with Size 3, Col 2, Row 1 and clockwise, (2,1) maps to (4,1)
                        // and (4,1) maps to (4,3).
                        matrix[col, row] = spinnerGroup.SpinnerGroupData.Clockwise ? 
                            new ItemCoords(size - row + groupRow - 1 + groupCol, col - groupCol + groupRow) :
                            new ItemCoords(row - groupRow + groupCol, size - col + groupCol - 1 + groupRow);
                    }
                    else
                    {
                        matrix[col, row] = new ItemCoords(col, row);
                    }
                    
                }
            }

            return matrix;
        }

        /// <summary>
        /// Lists the types that turn with the square during the tween instead of being kept
        /// upright.
        /// </summary>
        private static bool RotationDisabled(BaseItem baseItem)
        {
            return baseItem.ItemType == ItemType.SpinnerCell || baseItem.ItemType == ItemType.Skull;
        }
    }
}
