/*
 * Counts how many matching items the level editor's field currently holds for a given task. The
 * result serves as that task's amount. The constructor stores the injected field in a static slot,
 * and every static helper reads that slot, so CalculateCountForTask needs an instance to have been
 * constructed first. CalculateCountForTask turns the task id into an item type and picks one grid
 * scan for it. The scans are plain presence counts, counts filtered by a model parameter, sums of
 * a "Level" parameter, one count per multi-cell group, or counts of dragons with no previous link.
 * Empty, unhandled and unknown types give 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LevelEditor.FieldArea;
using Match3;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.Dragons;
using Match3.Models.Seasons.Levels.Tasks;
using Match3.Models.Tasks;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace LevelEditor
{
    public class TasksCalculator : IInitializable
    {
        /// <summary>
        /// Static and shared by all instances, so the most recently constructed calculator decides
        /// which field every count reads.
        /// </summary>
        private static IField _field;

        public TasksCalculator(IField field)
        {
            _field = field;
        }

        public void Initialize()
        {
        }


        /// <summary>
        /// The Empty id and StoneEater return 1, and so do unknown ids after logging an error.
        /// Example: a Bomb task with subtype "Any" on a field holding three bombs returns 3.
        /// </summary>
        public static int CalculateCountForTask(BaseTask task)
        {
            var itemId = task.TaskId.ToItemType();
            var subType = task.SubType;
            if (itemId == ItemId.Empty)
                return 1;

            switch (itemId)
            {
                case ItemId.Tile:
                case ItemId.Bomb:
                case ItemId.Owl:
                case ItemId.Spirit:
                case ItemId.Parrot:
                    // These items are filtered by their "ItemColor" parameter against the task
                    // subtype, and the subtype "Any" matches every color.
                    return GetItemsCountWithParam(itemId, "ItemColor", subType);
                case ItemId.DownItem:
                    return GetItemsCount(itemId);
                case ItemId.Plate:
                case ItemId.Clover:
                    // Plates and clovers add their "Level" value rather than 1, so a level-2 plate
                    // counts as 2.
                    return GetLevelItemsCount(itemId);
                case ItemId.Rune:
                case ItemId.Bug:
                case ItemId.Sand:
                    return GetItemsCount(itemId);
                case ItemId.Cat:
                    return GetItemsCountWithParam(itemId, "CatType", subType);
                case ItemId.Dragon:
                    return GetDragonsCount();
                case ItemId.Totem:
                case ItemId.Treasure:
                    // Totems and treasures span several cells, so each group is counted once.
                    return GetGroupItemsCount(itemId);
                case ItemId.Medallion:
                    return GetItemsCountWithParam(itemId, "MedallionType", subType);
                case ItemId.Sphere:
                    return GetItemsCount(itemId);
                case ItemId.StoneEater:
                    // Breaks out of the switch to the fallback return of 1.
                    break;
                case ItemId.Mark:
                    return GetMarksCount();
                default:
                    Log.Error("No implementation for " + task.TaskId);
                    break;
            }

            return 1;
        }

        /// <summary>
        /// Visits every cell and counts those holding an item of itemId whose parameter under key
        /// equals value as an exact string. Example: subtype "Red" over cells with Red, Blue and
        /// Red tiles gives 2.
        /// </summary>
        private static int GetItemsCountWithParam(ItemId itemId, string key, string value)
        {
            var count = 0;

            var cells = _field.Cells;
            // Dimension 0 is rows and dimension 1 is columns of the two-dimensional cell array.
            var maxRow = cells.GetLength(0);
            var maxColumn = cells.GetLength(1);

            for (var row = 0; row < maxRow; row++)
            for (var column = 0; column < maxColumn; column++)
            {
                var cell = cells[row, column];

                var item = cell.GetItem(itemId);

                if (item == null) continue;

                if (value == "Any" || value == item.ItemModel[key]) count++;
            }

            return count;
        }

        /// <summary>
        /// Counts one per cell holding an item of the type, ignoring the task subtype.
        /// </summary>
        private static int GetItemsCount(ItemId itemId)
        {
            var count = 0;

            var cells = _field.Cells;
            var maxRow = cells.GetLength(0);
            var maxColumn = cells.GetLength(1);

            for (var row = 0; row < maxRow; row++)
            for (var column = 0; column < maxColumn; column++)
            {
                var cell = cells[row, column];

                var item = cell.GetItem(itemId);

                if (item == null) continue;

                count++;
            }

            return count;
        }

        /// <summary>
        /// Sums each item's "Level" parameter. Example: clovers at levels 1 and 3 give 4.
        /// </summary>
        private static int GetLevelItemsCount(ItemId itemId)
        {
            var count = 0;

            var cells = _field.Cells;
            var maxRow = cells.GetLength(0);
            var maxColumn = cells.GetLength(1);

            for (var row = 0; row < maxRow; row++)
            for (var column = 0; column < maxColumn; column++)
            {
                var cell = cells[row, column];

                var item = cell.GetItem(itemId);

                if (item == null) continue;

                int n = item.ItemModel["Level"].ToInt();
                count+= n;
            }

            return count;
        }

        /// <summary>
        /// Marks are a "Mark" flag on tile items, not items of their own. Only tiles that have the
        /// parameter and whose value reads as true are counted. The ContainsParam check keeps
        /// unmarked tiles from reading a missing parameter.
        /// </summary>
        private static int GetMarksCount()
        {
            var count = 0;

            var cells = _field.Cells;
            var maxRow = cells.GetLength(0);
            var maxColumn = cells.GetLength(1);

            for (var row = 0; row < maxRow; row++)
            for (var column = 0; column < maxColumn; column++)
            {
                var cell = cells[row, column];

                var item = cell.GetItem(ItemId.Tile);

                if (item == null) continue;

                if (item.ItemModel.ContainsParam("Mark") && item.ItemModel["Mark"].ToBool()) count++;
            }

            return count;
        }

        /// <summary>
        /// Each cell of a multi-cell item stores its group parent's coordinates, and counting
        /// distinct parents gives one per group. Example: a totem covering four cells that share
        /// one parent counts 1. The List.Contains lookup relies on Coords equality.
        /// </summary>
        private static int GetGroupItemsCount(ItemId itemId)
        {
            var count = 0;
            var countedParents = new List<Coords>();

            var cells = _field.Cells;
            var maxRow = cells.GetLength(0);
            var maxColumn = cells.GetLength(1);

            for (var row = 0; row < maxRow; row++)
            for (var column = 0; column < maxColumn; column++)
            {
                var cell = cells[row, column];

                var item = cell.GetItem(itemId);

                if (item == null) continue;

                var parentCoord = item.ItemModel["GroupParentCoords"].ToCoords();

                if (!countedParents.Contains(parentCoord))
                {
                    countedParents.Add(parentCoord);
                    count++;
                }
            }

            return count;
        }

        private static int GetDragonsCount()
        {
            var itemsList = _field.GetAllItemsOfType(ItemId.Dragon);
            // Each dragon's "Data" parameter is parsed into a DragonModel, and only dragons whose
            // Prev is null are kept. Dragons that link back to another are therefore not counted
            // separately.
            List<Item> dragons =  itemsList.Where(i => new DragonModel(new JsonObject.JSON(i.ItemModel["Data"])).Prev == null).ToList();
            return dragons.Count;
        }
    }
}
