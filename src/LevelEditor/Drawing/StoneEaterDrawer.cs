/*
 * Places and removes a 2x2 stone eater on the editor field, allowing at most one per field. A left
 * click treats the clicked cell as the top-left corner, checks the field-wide limit and the field
 * bounds, then writes an item into each of the four cells that points back to that corner. The
 * corner item alone also carries the list of group cells and a serialized model built from the
 * level's task keys. A right click removes the stone eater item from the clicked cell.
 */
namespace LevelEditor.Drawing
{
    using Scenes.Match3.Items.Components.Supers;
    using Scenes.Match3.Items.Substrates.Treasures;
    using System.Collections.Generic;
    using LevelEditor.FieldArea;
    using LevelEditor.HotKeys;
    using LevelEditor.Messages;
    using LevelEditor.Tools;
    using LevelEditor.Windows;
    using LevelEditor.Windows.TasksWindow;
    using Match3.Models.Seasons.Levels;
    using Match3.Models.Seasons.Levels.Rows.Cells.Items;
    using Match3.Models.Seasons.Levels.Tasks;
    using DrareRen.Match3;
    using Scenes.Match3.Fields;
    using Scenes.Match3.Items;
    using System.Linq;
    using Match3.Models.Seasons.Levels.Rows.Cells.Items.StoneEaters;

    public class StoneEaterDrawer : BaseDrawer
    {
        /// <summary>
        /// Field whose Cells grid is both scanned for an existing stone eater and written into,
        /// indexed by column then row.
        /// </summary>
        private readonly IField _field;
        private readonly TasksPanel _tasksPanel;

        public StoneEaterDrawer(IField field, TasksPanel tasksPanel)
        {
            _field = field;
            _tasksPanel = tasksPanel;
        }

        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords,
            EdgeType edgeType, Cell cell, Tool tool)
        {
            // Other buttons fall through, and only the change flag inherited from BaseDrawer is
            // returned, as set by the handlers.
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

            var cell = _field.Cells[coords.Column, coords.Row];
            
            // The field-wide scan runs only when the clicked cell holds no stone eater, so
            // clicking on an existing one places it again while any other placement is refused.
            if (cell.GetItem(ItemId.StoneEater) == null)
            {
                var cells = _field.Cells;

                var cellsCount0 = cells.GetLength(0);
                var cellsCount1 = cells.GetLength(1);

                for (int i = 0; i < cellsCount0; i++)
                {
                    for (int j = 0; j < cellsCount1; j++)
                    {
                        var current = cells[i, j];

                        if (current.GetItem(ItemId.StoneEater) != null)
                        {
                            MessagesManager.ShowError("На поле может быть не больше одного камнееда");
                            return;
                        }
                    }
                }
            }
            
            // Checks the far edge of the block: with 9 columns, column 7 passes (7 + 2 = 9) and
            // column 8 fails (8 + 2 = 10 > 9).
            if (coords.Column + width > LevelManager.Level.ColumnsCount ||
                coords.Row + height > LevelManager.Level.RowsCount)
            {
                MessagesManager.ShowError("Уходит за пределы поля");
                return;
            }

            // Switched on only after both checks have passed and before any item is written.
            _tasksPanel.SetUnknownMode(true);
            
            if (cell.ContainsItemType(ItemId.StoneEater))
                cell.RemoveItem(ItemId.StoneEater, false, true);

            // Cells are listed column by column: (c,r), (c,r+1), (c+1,r), (c+1,r+1).
            var coordsArray = new List<Coords>();
            for (var i = coords.Column; i < coords.Column + width; i++)
            for (var j = coords.Row; j < coords.Row + height; j++)
                coordsArray.Add(new Coords(i, j));

            // The model is built from the OriginalKey of each level task, in task order.
            var levelTasks = LevelManager.Level.Tasks.LevelTasks.Select(task => task.OriginalKey).ToList();
            var stoneEaterModel = new StoneEaterModel(levelTasks.ToArray());
            
            // Every part gets the corner coords, not its own, so each of the four cells can find
            // the group's corner.
            for (var i = coords.Column; i < coords.Column + width; i++)
            for (var j = coords.Row; j < coords.Row + height; j++)
                _field.Cells[i, j].AddItem(new ItemModel(ItemId.StoneEater, new ItemModel.Param(coords)));

            var groupChildrenCoords = new GroupChildrenCoords(coordsArray);
            // The group list and data are added only to the corner item, and only after all four
            // cells are filled.
            var item = _field.Cells[coords.Column, coords.Row].GetItem(ItemId.StoneEater);
            item.ItemModel.Params.Add(new ItemModel.Param(groupChildrenCoords));

            item.ItemModel.Params.Add(new ItemModel.Param("Data", stoneEaterModel.ToJson().serialized));
            
            _isUserChangedField = true;
        }

        private void Right(Cell cell)
        {
            // Removes only from the clicked cell; the change flag is set only when an item was
            // there.
            var item = cell.GetItem(ItemId.StoneEater);
            if (item == null)
                return;
            cell.RemoveItem(ItemId.StoneEater, false, true);
            _isUserChangedField = true;
        }
    }
}
