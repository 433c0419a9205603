/*
 * Drops marked tiles rather than a separate item type. After the base checks pass for ItemId.Mark,
 * it creates a Simple tile with a color from the field generator and a "Mark" parameter, taken
 * from the pool as a Tile. The field count covers MarkedItem items whose IsMark is true, and that
 * count drives the cap and the force-generation check.
 */
using Game_Legacy.FieldGeneration;
using Game_Legacy.GameField;
using Game_Legacy.Moves;
using Game_Legacy.Moves.Signals;
using Game_Legacy.Tasks;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using UnityEngine;

namespace Game_Legacy
{
    public class MarksDropGenerator : BaseDropGenerator
    {
        private readonly FieldGenerator _fieldGenerator;
        private DropModel _data;

        public MarksDropGenerator(IItemsGenerator itemsGenerator,
            IField field,
            IItemsPool itemsPool,
            ITasksManager tasksManager,
            MovesDecreasedSignal movesDecreasedSignal,
            FieldGenerator fieldGenerator,
            IMovesController movesController) : base(itemsGenerator,
            field,
            itemsPool,
            tasksManager,
            movesDecreasedSignal,
            movesController)
        {
            _fieldGenerator = fieldGenerator;
        }

        public override DropGeneratorType DropGeneratorType => DropGeneratorType.Mark;
        protected override ItemId ItemId => ItemId.Mark;

        public override void Initialize(DropModel data)
        {
            base.Initialize(data);

            // Keeps its own reference to the model, because the base class field is private.
            _data = data;
        }

        public override BaseItem TryToGenerate(Coords coords, Vector3 position)
        {
            // Pacing and any task check are keyed by ItemId.Mark, even though the created item is
            // a Tile.
            if (!CanGenerate(coords.Column, ItemId.Mark))
            {
                return null;
            }

            UpdateTemporaryDataWhenItemGenerated();

            // true.ToString() yields "True" for the Mark parameter; the color comes from
            // FieldGenerator.GetRandomizedColor, not from a chance table.
            var itemModel = new ItemModel(ItemId.Tile,
                                                 new ItemModel.Param(_fieldGenerator.GetRandomizedColor()),
                                                 new ItemModel.Param(SuperId.Simple),
                                                 new ItemModel.Param("Mark", true.ToString()));

            var item = _itemsPool.GetItemAndSetPosition(ItemId.Tile, itemModel, coords, position);
            return item;
        }

        protected override int GetItemsCountOnField()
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

                    // Counts tiles by their mark flag rather than by ItemId, since marks share the
                    // Tile id with ordinary tiles.
                    if (cell.Item != null && cell.Item is MarkedItem && (cell.Item as MarkedItem).IsMark)
                    {
                        count++;
                    }
                }
            }

            return count;
        }
    }
}
