/*
 * Drops down items. If the base checks pass for the column, it records the drop, picks a
 * DownItemId subtype by weighted chance from the drop model, and takes the item from the pool at
 * the given coordinates and position. Otherwise it returns null.
 */
using Game_Legacy.GameField;
using Game_Legacy.Moves;
using Game_Legacy.Moves.Signals;
using Game_Legacy.Tasks;
using Match3.Models.Seasons.Levels.Drops.Chancable.DownItems;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Main.DownItems;
using UnityEngine;

namespace Game_Legacy
{
    public class DownItemDropGenerator : DropWithChanceGenerator<DownItemsDropModel>
    {
        public DownItemDropGenerator(IItemsGenerator itemsGenerator,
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

        public override DropGeneratorType DropGeneratorType => DropGeneratorType.DownItem;
        protected override ItemId ItemId => ItemId.DownItem;

        public override BaseItem TryToGenerate(Coords coords, Vector3 position)
        {
            if (!CanGenerate(coords.Column, ItemId.DownItem))
            {
                return null;
            }

            // Must come after CanGenerate succeeds, so that the quota and step counters reflect
            // this drop.
            UpdateTemporaryDataWhenItemGenerated();

            // The subtype is the only parameter; which kind of down item appears depends on the
            // chance table.
            var itemModel = new ItemModel(ItemId.DownItem,
                new ItemModel.Param(GetRandomSubtype<DownItemId>()));

            var item = _itemsPool.GetItemAndSetPosition(ItemId.DownItem, itemModel, coords, position);
            return item;
        }
    }
}
