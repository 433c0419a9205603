/*
 * Keeps the stone eater's stored data in step with the tasks panel's task list. Initialize
 * subscribes OnTasksChanged to the tasks-changed signal, and Dispose unsubscribes it. On each
 * change the handler scans the field for a stone eater whose own cell is its group parent. It
 * builds a StoneEaterModel from the original keys of every current task and writes the serialized
 * JSON into that item's "Data" parameter.
 */
using System;
using System.Linq;
using LevelEditor.FieldArea;
using Match3;
using LevelEditor.Signals;
using Match3.Models;
using Match3.Models.Seasons.Levels;
using Match3.Models.Seasons.Levels.Rows;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.StoneEaters;
using Match3.Models.Seasons.Levels.Tasks;
using Scenes.Match3.Items;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace LevelEditor
{
    public class TasksObserver : IInitializable, IDisposable
    {
        /// <summary>
        /// Not readonly, because the += and -= on the signal assign the result back to this field.
        /// </summary>
        private TasksChangedSignal _tasksChangedSignal;
        private readonly IField _field;
        private readonly TasksPanel _tasksPanel;

        public TasksObserver(TasksChangedSignal tasksChangedSignal, IField field, TasksPanel tasksPanel)
        {
            _tasksChangedSignal = tasksChangedSignal;
            _field = field;
            _tasksPanel = tasksPanel;
        }

        public void Initialize()
        {
            _tasksChangedSignal += OnTasksChanged;
        }

        public void Dispose()
        {
            _tasksChangedSignal -= OnTasksChanged;
        }

        /// <summary>
        /// Scans rows top to bottom and returns after the first match, so only one stone eater on
        /// the field is updated per change.
        /// </summary>
        private void OnTasksChanged()
        {
            var cells = _field.Cells;
            var maxRow = cells.GetLength(0);
            var maxColumn = cells.GetLength(1);

            for (var row = 0; row < maxRow; row++)
            for (var column = 0; column < maxColumn; column++)
            {
                var cell = cells[row, column];

                var item = cell.GetItem(ItemId.StoneEater);

                if (item == null) continue;

                // Cells other than the group parent are skipped, so a stone eater spanning several
                // cells is written once.
                if (item.ItemModel["GroupParentCoords"].ToCoords() != cell.Coords) continue;

                var model = new StoneEaterModel(_tasksPanel.Tasks.Select(t => t.OriginalKey).ToArray());
                // First throws if the item has no "Data" parameter.
                item.ItemModel.Params.First(p => p.Key == "Data").Value = model.ToJson().serialized;
                return;
            }
        }
    }
}
