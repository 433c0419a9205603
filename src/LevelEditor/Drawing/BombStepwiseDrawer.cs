/*
 * Left click places a bomb or steps an existing bomb to its next color; right click uses the
 * shared bomb removal.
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

    public class BombStepwiseDrawer : BombBaseDrawer
    {        
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, LevelEditor.Tools.Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left: Left(cell); break;
                case MouseButtonType.Right: Right(cell); break;
            }

            return _isUserChangedField;
        }

        private void Left(Cell cell)
        {
            if (cell.IsHole())
            {
                return;
            }

            Item bombItem = cell.GetItem(ItemId.Bomb);
            if (bombItem == null)
            {
                // A new bomb starts White, the first color of the cycle, with a timer of 10.
                cell.AddItem(new ItemModel(
                    ItemId.Bomb, 
                    new ItemModel.Param(ItemColor.White),
                    new ItemModel.Param("Timer", 10)));
            }
            else
            {
                int timer = bombItem.ItemModel["Timer"].ToInt();
                ItemColor itemColor = ItemColor.Blue;
                // Colors cycle White, Orange, Red, Purple, Green, Blue and back to White, keeping
                // the timer. A color outside this cycle gets the Blue set above.
                switch (bombItem.ItemModel["ItemColor"].ToEnum<ItemColor>())
                {
                    case ItemColor.White: itemColor = ItemColor.Orange; break;
                    case ItemColor.Orange: itemColor = ItemColor.Red; break;
                    case ItemColor.Red: itemColor = ItemColor.Purple; break;
                    case ItemColor.Purple: itemColor = ItemColor.Green; break;
                    case ItemColor.Green: itemColor = ItemColor.Blue; break;
                    case ItemColor.Blue: itemColor = ItemColor.White; break;
                }
                
                cell.AddItem(new ItemModel(
                    ItemId.Bomb, 
                    new ItemModel.Param(itemColor),
                    new ItemModel.Param("Timer", timer)));
            }

            _isUserChangedField = true;
        }
    }
}
