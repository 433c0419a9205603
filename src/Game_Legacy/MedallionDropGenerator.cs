/*
 * Drops medallions. When the base checks pass for the column, it records the drop, picks a
 * MedallionId subtype by weighted chance from the medallion drop model, and takes the positioned
 * item from the pool. Otherwise it returns null.
 */
using Game_Legacy.GameField;
using Game_Legacy.Moves;
using Game_Legacy.Moves.Signals;
using Game_Legacy.Tasks;
using Match3.Models.Seasons.Levels.Drops.Chancable.Medallions;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Main.Medallions;
using UnityEngine;

namespace Game_Legacy
{
    public class MedallionDropGenerator : DropWithChanceGenerator<MedallionsDropModel>
    {
        public MedallionDropGenerator(IItemsGenerator itemsGenerator,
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

        public override DropGeneratorType DropGeneratorType => DropGeneratorType.Medallion;
        protected override ItemId ItemId => ItemId.Medallion;

        public override BaseItem TryToGenerate(Coords coords, Vector3 position)
        {
            if (!CanGenerate(coords.Column, ItemId.Medallion))
            {
                return null;
            }

            // Counters change only on a successful check, before the item is built.
            UpdateTemporaryDataWhenItemGenerated();

            // The only parameter is the chosen subtype, so the chance table alone sets which
            // medallion appears.
            var itemModel = new ItemModel(ItemId.Medallion,
                new ItemModel.Param(GetRandomSubtype<MedallionId>()));

            var item = _itemsPool.GetItemAndSetPosition(ItemId.Medallion, itemModel, coords, position);
            return item;
        }
    }
}
