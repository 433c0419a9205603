/*
 * Left click sets a chain of the tool's level on a cell, and right click removes the chain; both
 * skip hole cells. The level comes from the tool's sub-type. A click that would write the level
 * already stored returns before the change flag is set, so Draw reports only real edits.
 */
using LevelEditor.FieldArea;
using LevelEditor.Tools;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
    public class ChainDrawer : BaseDrawer
    {
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left:
                    Left(cell, tool);
                    break;
                case MouseButtonType.Right:
                    Right(cell);
                    break;
            }

            return _isUserChangedField;
        }

        private void Left(Cell cell, Tool tool)
        {
            if (cell.IsHole())
            {
                return;
            }
            
            // The sub-type is parsed as an int for the stored Level; for example, a sub-type of 2
            // writes Level 2.
            int currentToolLevel = tool.SubType.ToInt();
            
            Item itemOnCell = cell.GetItem(ItemId.Chain);
            if (itemOnCell == null)
            {
                cell.AddItem(new ItemModel(ItemId.Chain, new ItemModel.Param("Level", currentToolLevel)));
            }
            else
            {
                // The stored level already matches the tool, so there is nothing to change and the
                // method returns before the flag is set.
                if (itemOnCell.ItemModel["Level"] == tool.SubType)
                {
                    return;
                }

                // A different level is written through AddItem with the tool's level; for example,
                // a Level 1 chain under a level-2 tool gets Level 2.
                cell.AddItem(new ItemModel(ItemId.Chain, new ItemModel.Param("Level", currentToolLevel)));
            }

            _isUserChangedField = true;
        }

        private void Right(Cell cell)
        {
            if (cell.IsHole())
            {
                return;
            }
            
            // Only a cell that actually holds a chain is edited and flagged, so a right click on a
            // chain-free cell reports no change.
            if (cell.ContainsItemType(ItemId.Chain))
            {
                cell.RemoveItem(ItemId.Chain, false);
                _isUserChangedField = true;
            }
        }
    }
}
