/*
 * Shared right click for bomb drawers: on a non-hole cell with a bomb, removes the bomb, puts a
 * simple tile of any color in its place and marks the field changed.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells;
using DrareRen.Match3;
using Scenes.Match3.Fields;
using UnityEngine;
using Scenes.Match3.Items;
using Utils.Extensions;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Game.Objects;
using Scenes.Match3.Items.Components.Supers;

namespace LevelEditor.Drawing
{
	using ItemColor = global::Scenes.Match3.Items.ItemColor;

	public abstract class BombBaseDrawer : BaseDrawer
	{
        protected void Right(Cell cell)
        {
            if (cell.IsHole())
            {
                return;
            }

            if (cell.ContainsItemType(ItemId.Bomb))
            {
                cell.RemoveItem(ItemId.Bomb, false, true);
                cell.AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(ItemColor.Any), new ItemModel.Param(SuperId.Simple)));
                _isUserChangedField = true;
            }
        }
    }
}
