/*
 * Places and removes beam edges on cell sides in the level editor. A left click puts a beam on the
 * given edge and replaces any other edge item there. For top and bottom edges it refuses when a
 * rising mechanic sits below in that column. A right click removes only a beam, and both clicks
 * report changes through the inherited flag.
 */
using LevelEditor.FieldArea;
using DrareRen.Match3;
using Scenes.Match3.Fields;
using Game.Objects;
using UnityEngine;
using Scenes.Match3.Items;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using LevelEditor.Messages;

namespace LevelEditor.Drawing
{
    public class BeamDrawer : BaseDrawer
    {
        private readonly IField _field;

        public BeamDrawer(IField field)
        {
            _field = field;
        }

        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, LevelEditor.Tools.Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left: Left(cell, edgeType); break;
                case MouseButtonType.Right: Right(cell, edgeType); break;
            }

            return _isUserChangedField;
        }

        /// <summary>
        /// Only top and bottom edges get the column check; side edges go straight to placement.
        /// </summary>
        private void Left(Cell cell, EdgeType edgeType)
        {
            if (edgeType == EdgeType.Top || edgeType == EdgeType.Bottom)
            {
                if (IsUnderColumnContainsRisingMechanics(cell.Coords, edgeType))
                {
                    MessagesManager.ShowError("В столбце снизу находится механика, которая не сможет пройти через ребро", 2f);
                    return;
                }
            }

            Item edge = cell.GetEdge(edgeType);

            if (edge != null)
            {
                if (edge.ItemModel.ItemId == ItemId.Beam)
                {
                    // The same beam is already there, so nothing changes and the flag is left as
                    // it was.
                    return;
                }
                else
                {
                    // A different edge item is removed first so the beam takes its place.
                    cell.RemoveEdge(edgeType, true);
                }
            }

            cell.AddEdge(edgeType, new ItemModel(ItemId.Beam, new ItemModel.Param(edgeType)), true);

            _isUserChangedField = true;
        }

        private void Right(Cell cell, EdgeType edgeType)
        {
            Item edge = cell.GetEdge(edgeType);
            if (edge != null && edge.ItemModel.ItemId == ItemId.Beam)
            {
                cell.RemoveEdge(edgeType, true);
                _isUserChangedField = true;
            }
        }

        /// <summary>
        /// Scans down the column and returns true on the first bug, parrot, parrot generator or bug
        /// generator. For a Bottom edge the scan starts at the next row, and for a Top edge at the
        /// cell itself. For example, the Bottom edge of (3,5) checks rows 6 and on, while its Top
        /// edge checks rows 5 and on, up to RowsCount.
        /// </summary>
        private bool IsUnderColumnContainsRisingMechanics(Coords coords, EdgeType edgeType)
        {
            int column = coords.Column;
            int start = edgeType == EdgeType.Bottom ? coords.Row + 1 : coords.Row;

            for (int row = start; row < LevelManager.Level.RowsCount; row++)
            {
                Cell cell = _field.Cells[column, row];
                if (cell.ContainsItemType(ItemId.Bug) || cell.ContainsItemType(ItemId.Parrot) || cell.ContainsItemType(ItemId.ParrotGenerator) || cell.ContainsItemType(ItemId.BugGenerator))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
