/*
 * Runs one generation round for every owl generator on the field. It gathers OwlNew generators and
 * keeps those whose CanGenerate is true. If none remain, it returns false without touching state.
 * Otherwise it branches on whether any owl task targets the Any color, then records the current
 * UsedMoves and returns true. CreateOwl replaces a generator cell's item with a runtime-created
 * owl, and GetOwlsCountOnField counts plain owls that are not under chests or totems.
 */
using System.Collections.Generic;
using System.Linq;
using Game_Legacy.GameField;
using Game_Legacy.Moves;
using Game_Legacy.Tasks;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Tasks;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Util;

namespace Game_Legacy
{
    public class OwlNewGeneratorBase : BaseGeneratorBase
    {
        private readonly IField _field;
        private readonly IMovesController _movesController;
        private readonly ITasksManager _tasksManager;
        private readonly IItemsPool _itemsPool;
        /// <summary>
        /// int.MinValue marks that no round has been recorded yet.
        /// </summary>
        private int _lastGenerationMove = int.MinValue;

        public OwlNewGeneratorBase(IField field, IMovesController movesController, ITasksManager tasksManager, IItemsPool itemsPool)
        {
            _field = field;
            _movesController = movesController;
            _tasksManager = tasksManager;
            _itemsPool = itemsPool;
        }

        public override GeneratorType GeneratorType => GeneratorType.OwlNew;

        public override bool Generate()
        {
            var generators = _field.GetAllGenerators<OwlNewGenerator>(GeneratorType.OwlNew);
            // ToList takes a snapshot, so CanGenerate is evaluated once per generator for this
            // round.
            var canGenerateGenerators = generators.Where(generator => generator.CanGenerate()).ToList();

            if (canGenerateGenerators.Count == 0)
            {
                return false;
            }

            var toGenerate = new List<OwlNewGenerator>(canGenerateGenerators);

            var targets = _tasksManager.GetTasks(TaskId.Owl);
            // Matches by name string, so any task subtype whose text equals ItemColor.Any's name
            // selects the any-color branch.
            var anyColorExists = targets.Any(target => target.SubType.ToString() == ItemColor.Any.ToString());

            if (anyColorExists)
            {
                GenerateAnyColor(toGenerate);
            }
            else
            {
                foreach (var generator in toGenerate)
                {
                    GenerateSpecificColor(generator);
                }
            }

            // Recorded after either branch whenever at least one generator qualified.
            _lastGenerationMove = _movesController.UsedMoves;
            return true;
        }

        private void GenerateSpecificColor(OwlNewGenerator generator)
        {
            ResetGenerationData();
        }

        private void ResetGenerationData()
        {
        }

        private void GenerateAnyColor(List<OwlNewGenerator> generators)
        {
            ResetGenerationData();
        }

        /// <summary>
        /// The cell must hold an item. It is asked to complete its task and returned to the pool
        /// before the owl is placed at the same coords.
        /// </summary>
        private void CreateOwl(OwlNewGenerator generator, ItemColor color)
        {
            var prevItem = _field.GetCell(generator.Coords);
            prevItem.Item.TryToCompleteTask();
            _itemsPool.ReleaseItem(prevItem.Item);
            var itemModel = new ItemModel(ItemId.Owl,
                new ItemModel.Param(color));

            var item = _itemsPool.GetItem(ItemId.Owl, itemModel, generator.Coords, ItemInitializationType.AtRuntime);
            _field.AddAsItem(item, generator.Coords);
        }

        private int GetOwlsCountOnField()
        {
            var count = 0;

            var cells = _field.Cells;
            var rows = cells.GetLength(0);
            var columns = cells.GetLength(1);

            for (var row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    var cell = cells[row, column];

                    // Counts only owls whose super id is Simple and whose cell has neither a Chest
                    // nor a Totem blocker.
                    if (cell.Item != null
                        && cell.Item.ItemId == ItemId.Owl
                        && cell.Item.GetSuperableProperty().SuperId == SuperId.Simple
                        && !cell.Blockers.ContainsKey(ItemId.Chest)
                        && !cell.Blockers.ContainsKey(ItemId.Totem))
                    {
                        count++;
                    }
                }
            }

            return count;
        }
    }
}
