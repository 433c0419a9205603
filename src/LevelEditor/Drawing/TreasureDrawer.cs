/*
 * Places and removes treasures of varying size on the editor field. The tool's subtype names both
 * the treasure kind and its width and height. A left click treats the clicked cell as the top-left
 * corner, checks the bounds, fills every covered cell with a treasure item of that kind pointing
 * back to the corner, then attaches the list of covered cells to the corner item. A right click
 * removes the treasure item from the clicked cell.
 */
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
    using DrareRen.Match3;
    using Scenes.Match3.Fields;
    using Scenes.Match3.Items;
    using System.Collections.Generic;
    using Utils.Extensions;

    public class TreasureDrawer : BaseDrawer
    {
        private readonly IField _field;
        
        public TreasureDrawer(IField field)
        {
            _field = field;
        }
        
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords,
            EdgeType edgeType, Cell cell, Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left:
                    Left(tool, coords);
                    break;
                case MouseButtonType.Right:
                    Right(cell);
                    break;
            }

            return _isUserChangedField;
        }

        private void Left(Tool tool, Coords coords)
        {
            var current = tool.SubType.ToEnum<TreasureId>();
            // After stripping the prefix, the first character gives the width and the last gives
            // the height; e.g. a subtype Treasure_2x3 gives width 2 and height 3. Each dimension
            // is one character, so only single-digit sizes are read.
            var size = tool.SubType.Remove(0, "Treasure_".Length);
            
            var width = size[0].ToString().ToInt();
            var height = size[size.Length - 1].ToString().ToInt();
            
            // With width 2 and 8 columns, column 6 fits (6 + 2 = 8) and column 7 does not (9 > 8).
            if (coords.Column + width > LevelManager.Level.ColumnsCount ||
                coords.Row + height > LevelManager.Level.RowsCount)
            {
                MessagesManager.ShowError("Уходит за пределы поля");
                return;
            }
            
            var cell = _field.Cells[coords.Column, coords.Row];
            // Only a treasure already in the corner cell is removed first.
            if (cell.ContainsItemType(ItemId.Treasure))
                cell.RemoveItem(ItemId.Treasure);

            var coordsArray = new List<Coords>();
            for (var i = coords.Column; i < coords.Column + width; i++)
            for (var j = coords.Row; j < coords.Row + height; j++)
                coordsArray.Add(new Coords(i, j));

            // Each covered cell gets the treasure kind plus the corner coords rather than its own.
            for (var i = coords.Column; i < coords.Column + width; i++)
            for (var j = coords.Row; j < coords.Row + height; j++)
                _field.Cells[i, j].AddItem(new ItemModel(ItemId.Treasure, new ItemModel.Param(current), new ItemModel.Param(coords)));

            var groupChildrenCoords = new GroupChildrenCoords(coordsArray);
            _field.Cells[coords.Column, coords.Row].GetItem(ItemId.Treasure).ItemModel.Params.Add(new ItemModel.Param(groupChildrenCoords));

            _isUserChangedField = true;
        }

        private void Right(Cell cell)
        {
            var item = cell.GetItem(ItemId.Treasure);
            if (item == null)
                return;
            cell.RemoveItem(ItemId.Treasure);
            _isUserChangedField = true;
        }
    }
}
