/*
 * Places and removes 2x2 totems on the editor field. A left click treats the clicked cell as the
 * top-left corner, rejects placements that would cross the field's right or bottom edge, and
 * writes a Totem item into each of the four cells pointing back to that corner, with the list of
 * group cells added to the corner item only. A right click removes the Totem item from the clicked
 * cell. Unlike the stone eater drawer, no limit is placed on how many totems a field holds.
 */
using Zenject;
namespace LevelEditor.Drawing
{
    using Scenes.Match3.Items.Components.Supers;
    using Scenes.Match3.Items.Substrates.Treasures;
    using LevelEditor.FieldArea;
    using LevelEditor.HotKeys;
    using LevelEditor.Messages;
    using LevelEditor.Tools;
    using LevelEditor.Windows;
    using Match3.Models.Seasons.Levels.Rows.Cells.Items;
    using Match3.Models.Seasons.Levels.Rows.Cells.Items.StoneEaters;
    using DrareRen.Match3;
    using Scenes.Match3.Fields;
    using Scenes.Match3.Items;
    using System.Collections.Generic;
    using Utils.Extensions;

    public class TotemDrawer : BaseDrawer
    {
        /// <summary>
        /// Field used to reach cells other than the clicked one, since a totem spans four.
        /// </summary>
        private readonly IField _field;

        public TotemDrawer(IField field)
        {
            _field = field;
        }

        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords,
            EdgeType edgeType, Cell cell, Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left:
                    Left(coords);
                    break;
                case MouseButtonType.Right:
                    Right(cell);
                    break;
            }

            return _isUserChangedField;
        }

        private void Left(Coords coords)
        {
            const int width = 2;
            const int height = 2;
            
            // Bounds are checked first, so a rejected click changes nothing; e.g. in a 9-row
            // level, row 8 fails because 8 + 2 > 9.
            if (coords.Column + width > LevelManager.Level.ColumnsCount ||
                coords.Row + height > LevelManager.Level.RowsCount)
            {
                MessagesManager.ShowError("Уходит за пределы поля");
                return;
            }
            
            var cell = _field.Cells[coords.Column, coords.Row];
            // Only an existing totem in the corner cell is removed before adding.
            if (cell.ContainsItemType(ItemId.Totem))
                cell.RemoveItem(ItemId.Totem);

            // Listed column by column, matching the order in which the cells are filled below.
            var coordsArray = new List<Coords>();
            for (var i = coords.Column; i < coords.Column + width; i++)
            for (var j = coords.Row; j < coords.Row + height; j++)
                coordsArray.Add(new Coords(i, j));

            for (var i = coords.Column; i < coords.Column + width; i++)
            for (var j = coords.Row; j < coords.Row + height; j++)
                _field.Cells[i, j].AddItem(new ItemModel(ItemId.Totem, new ItemModel.Param(coords)));

            var groupChildrenCoords = new GroupChildrenCoords(coordsArray);
            // The group list goes on the corner's item, after all four cells are filled.
            _field.Cells[coords.Column, coords.Row].GetItem(ItemId.Totem).ItemModel.Params.Add(new ItemModel.Param(groupChildrenCoords));

            _isUserChangedField = true;
        }

        private void Right(Cell cell)
        {
            var item = cell.GetItem(ItemId.Totem);
            if (item == null)
                return;
            cell.RemoveItem(ItemId.Totem);
            _isUserChangedField = true;
        }
    }
}
