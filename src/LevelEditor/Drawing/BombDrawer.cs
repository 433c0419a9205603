/*
 * Left click places a bomb whose color comes from the tool's subtype; right click uses the shared
 * bomb removal.
 */
using LevelEditor.FieldArea;
using LevelEditor.History;
using LevelEditor.Tools;
using Match3.Models.Seasons.Levels.Rows.Cells;
using DrareRen.Match3;
using Scenes.Match3.Fields;
using UnityEngine;
using Scenes.Match3.Items;
using Utils.Extensions;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Game.Objects;

namespace LevelEditor.Drawing
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class BombDrawer : BombBaseDrawer
    {        
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, LevelEditor.Tools.Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left: Left(cell, tool); break;
                case MouseButtonType.Right: Right(cell); break;
            }

            return _isUserChangedField;
        }

        private void Left(Cell cell, LevelEditor.Tools.Tool tool)
        {
            if (cell.IsHole())
            {
                return;
            }

            // The tool's SubType string must parse as an ItemColor.
            ItemColor itemColor = tool.SubType.ToEnum<ItemColor>();
            Item bombItem = cell.GetItem(ItemId.Bomb);
            if (bombItem != null)
            {
                // Painting the same color again does nothing. Otherwise a bomb with the new color
                // and the old timer is added, so a red bomb with timer 7 painted blue becomes blue
                // with timer 7.
                if (bombItem.ItemModel["ItemColor"] == itemColor.ToString())
                {
                    return;
                }

                int timer = bombItem.ItemModel["Timer"].ToInt();

                cell.AddItem(new ItemModel(
                    ItemId.Bomb, 
                    new ItemModel.Param(itemColor),
                    new ItemModel.Param("Timer", timer)));
            }
            else
            {
                // New bombs start with a timer of 10.
                cell.AddItem(new ItemModel(
                    ItemId.Bomb, 
                    new ItemModel.Param(itemColor),  
                    new ItemModel.Param("Timer", 10)));
            }

            _isUserChangedField = true;
        }
    }
}
