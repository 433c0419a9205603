/*
 * Drops spirits. When the base checks pass for the column, it records the drop and builds a spirit
 * model with a color picked by weighted chance and the model's Moves value. It then takes the
 * positioned item from the pool. Otherwise it returns null.
 */
using Game_Legacy.GameField;
using Game_Legacy.Moves;
using Game_Legacy.Moves.Signals;
using Game_Legacy.Tasks;
using Match3.Models.Seasons.Levels.Drops.Chancable.Spirits;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;

namespace Game_Legacy
{
    public class SpiritDropGenerator : DropWithChanceGenerator<SpiritDropModel>
    {
        public SpiritDropGenerator(IItemsGenerator itemsGenerator,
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

        public override DropGeneratorType DropGeneratorType => DropGeneratorType.Spirit;
        /// <summary>
        /// Exposes the configured Moves value; it reads the typed model, so it needs Initialize to
        /// have run.
        /// </summary>
        public int SpiritMoves => _data.Moves;
        protected override ItemId ItemId => ItemId.Spirit;

        public override BaseItem TryToGenerate(Coords coords, UnityEngine.Vector3 position)
        {
            if (!CanGenerate(coords.Column, ItemId.Spirit))
            {
                return null;
            }

            // Counters advance only once the check has passed.
            UpdateTemporaryDataWhenItemGenerated();

            // Moves is stored as a string parameter named "Moves" next to the chosen color.
            var itemModel = new ItemModel(ItemId.Spirit,
                new ItemModel.Param(GetRandomSubtype<ItemColor>()),
                new ItemModel.Param("Moves", _data.Moves.ToString()));

            var item = _itemsPool.GetItemAndSetPosition(ItemId.Spirit, itemModel, coords, position);
            return item;
        }
    }
}
