/*
 * Holds cell views in a fixed grid indexed by column, then row, and moves object views between
 * cells. When a move targets a slot that has no view yet, it publishes UncreatedCellViewRequired
 * and expects the view to be in the grid once that call returns.
 */
using System;
using System.Collections.Generic;
using Digger.Events;
using UnityEngine;
using Zenject;

namespace Digger
{
    public class GroundView : IInitializable, IDisposable
    {
        /// <summary>
        /// Columns 0 to 6 and rows 0 to 100; other coordinates throw IndexOutOfRangeException, and
        /// slots never filled stay null.
        /// </summary>
        public CellView[,] Cells = new CellView[7, 101];

        public void Initialize()
        {
            
        }

        public void Dispose()
        {
            
        }

        public CellView GetCell(CellCoords coords)
        {
            return GetCell(coords.Column, coords.Row);
        }

        public CellView GetCell(int column, int row)
        {
            return Cells[column, row];
        }

        public void MoveObject(ObjectView @object, CellCoords fromCoords, CellCoords toCoords)
        {
            var fromView = GetCell(fromCoords);
            var toView = GetCell(toCoords);

            if (@object != null)
            {
                if (fromView != null)
                {
                    fromView.Objects.Remove(@object.ObjectType);
                }
                
                if (toView != null)
                {
                    // Dictionary.Add throws if the target cell already holds an object of the same
                    // type.
                    toView.Objects.Add(@object.ObjectType, @object);
                }
                else
                {
                    EventPublisher.Publish(new UncreatedCellViewRequired(toCoords));
                    // Read again after publishing; if no handler filled this slot, the next line
                    // throws.
                    toView = GetCell(toCoords);
                    toView.Objects.Add(@object.ObjectType, @object);
                }
            }
            else
            {
                Log.Info("Null object in move object view");
            }
        }
    }
}
