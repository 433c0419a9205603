/*
 * Drops bomb items. When the base pacing checks allow the column, it consumes a drop and builds an
 * item model with a color chosen by weighted chance and the configured timer. It then takes a
 * positioned bomb from the pool. Its field count includes only bombs with a Simple super id, and
 * that count drives both the cap and the force-generation check.
 */
using Game_Legacy.GameField;
using Game_Legacy.Moves;
using Game_Legacy.Moves.Signals;
using Game_Legacy.Tasks;
using Match3.Models.Seasons.Levels.Drops.Chancable.Bombs;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Main.Medallions;
using UnityEngine;
using Match3.Models.Match3.Common;
using Scenes.Match3.Items.Components.Essences;
using Scenes.Match3.Items.Components.Supers;

namespace Game_Legacy
{
    public class BombDropGenerator : DropWithChanceGenerator<BombDropModel>
    {
        public BombDropGenerator(IItemsGenerator itemsGenerator,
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

        public override DropGeneratorType DropGeneratorType => DropGeneratorType.Bomb;
        protected override ItemId ItemId => ItemId.Bomb;

        public override BaseItem TryToGenerate(Coords coords, Vector3 position)
        {
            if (!CanGenerate(coords.Column, ItemId.Bomb))
            {
                return null;
            }

            // Counters are updated before the pool call, so the drop is charged even if the pool
            // returns nothing.
            UpdateTemporaryDataWhenItemGenerated();

            // The timer is passed as a string parameter named "Timer", taken from the bomb model's
            // Timer value.
            var itemModel = new ItemModel(ItemId.Bomb,
                new ItemModel.Param(GetRandomSubtype<ItemColor>()),
                new ItemModel.Param("Timer", _data.Timer.ToString()));

            var item = _itemsPool.GetItemAndSetPosition(ItemId.Bomb, itemModel, coords, position);
            return item;
        }

        /// <summary>
        /// Overrides the base count so that bombs which have become another super kind are not
        /// counted.
        /// </summary>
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

                    // Bombs whose SuperId is not Simple neither use up MaxCountOnField nor count
                    // toward force generation.
                    if (cell.Item != null && cell.Item.ItemId == ItemId.Bomb && cell.Item.GetSuperableProperty().SuperId == SuperId.Simple)
                    {
                        count++;
                    }
                }
            }

            return count;
        }
    }
}
