/*
 * Implements the hole tool and ignores the mouse action type. A left click places a through hole,
 * or swaps an existing hole between its through and not-through kinds. A right click on either
 * hole kind empties the cell and puts a simple tile of any color in it. Other buttons change
 * nothing and return the current flag.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using DrareRen.Match3;
using UnityEngine;

namespace LevelEditor.Drawing
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class HoleDrawer : BaseDrawer
    {
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType,
            Cell cell, Tools.Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left:
                    Left(cell);
                    break;
                case MouseButtonType.Right:
                    Right(cell);
                    break;
            }
            return _isUserChangedField;
        }

        /// <summary>
        /// Left clicks cycle as follows: a cell with no hole gets ThroughHole, ThroughHole becomes
        /// NotThroughHole, and NotThroughHole becomes ThroughHole again.
        /// </summary>
        private void Left(Cell cell)
        {
            Item item = cell.GetItem(ItemId.ThroughHole);
            if (item != null)
            {
                cell.RemoveItem(ItemId.ThroughHole);
                cell.AddItem(new ItemModel(ItemId.NotThroughHole));
            }
            else
            {
                item = cell.GetItem(ItemId.NotThroughHole);
                if (item != null)
                {
                    cell.RemoveItem(ItemId.NotThroughHole);
                    cell.AddItem(new ItemModel(ItemId.ThroughHole));
                }
                else
                {
                    // A cell without a hole has its items cleared before it gets the through hole.
                    cell.ClearItems();
                    cell.AddItem(new ItemModel(ItemId.ThroughHole));
                }
            }
            // Every left click takes one of the three branches, so the flag is always set here.
            _isUserChangedField = true;
        }

        private void Right(Cell cell)
        {
            // Cells holding neither hole kind are left untouched, and the flag is not set.
            if(!cell.ContainsItemType(ItemId.ThroughHole) && !cell.ContainsItemType(ItemId.NotThroughHole)) return;
            cell.ClearItems();
            // The hole is replaced by the same simple tile of any color that the eraser produces.
            cell.AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(SuperId.Simple), new ItemModel.Param(ItemColor.Any)));
            _isUserChangedField = true;
        }
    }
}
