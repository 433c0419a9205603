/*
 * Drops runes. When the base checks pass for the column, it records the drop, builds a rune model
 * with no parameters, and takes the positioned item from the pool. Otherwise it returns null.
 */
using Game_Legacy.GameField;
using Game_Legacy.Moves;
using Game_Legacy.Moves.Signals;
using Game_Legacy.Tasks;
using Match3.Models.Seasons.Levels.Drops;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using UnityEngine;

namespace Game_Legacy
{
    public class RuneDropGenerator : BaseDropGenerator
    {
        private DropModel _data;

        public RuneDropGenerator(IItemsGenerator itemsGenerator,
            IField field,
            IItemsPool itemsPool,
            ITasksManager tasksManager,
            MovesDecreasedSignal movesDecreasedSignal,
            IMovesController movesController) : base(itemsGenerator,
            field,
            itemsPool,
            tasksManager,
            movesDecreasedSignal,
            movesController)
        {
        }

        public override DropGeneratorType DropGeneratorType => DropGeneratorType.Rune;

        protected override ItemId ItemId => ItemId.Rune;

        public override void Initialize(DropModel data)
        {
            base.Initialize(data);

            // Keeps its own reference to the model, because the base class field is private.
            _data = data;
        }

        public override BaseItem TryToGenerate(Coords coords, Vector3 position)
        {
            if (!CanGenerate(coords.Column, ItemId.Rune))
            {
                return null;
            }

            // Only reached after CanGenerate succeeds, so the quota and step counters advance once
            // per rune.
            UpdateTemporaryDataWhenItemGenerated();

            // Runes carry no subtype or extra data; only the item id is set.
            var itemModel = new ItemModel(ItemId.Rune);

            var item = _itemsPool.GetItemAndSetPosition(ItemId.Rune, itemModel, coords, position);
            return item;
        }
    }
}
