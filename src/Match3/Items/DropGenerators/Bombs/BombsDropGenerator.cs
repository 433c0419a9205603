/*
 * Spawns bomb items into a column when the shared drop rules allow it. TryToGenerate checks
 * CanGenerate and updates the base counters. It then builds an item model with a random color
 * subtype and a timer, creates the bomb, puts it in the cell as main and positions it. For the
 * field limit and for force generation, only bombs whose SuperId is Simple are counted.
 */
using JetBrains.Annotations;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Items.Properties;
using Match3.ItemsGenerating.Signals;
using Match3.Models.Seasons.Levels.Drops.Chancable.Bombs;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Moves.Signals;
using Models.Roots.Players.Scenes.Match3;
using Models.Roots.Players.Scenes.Match3.Moves;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using UnityEngine;
using Zenject;

namespace Match3.Items.DropGenerators.Bombs
{
    using ISuperable = global::Match3.Items.Properties.ISuperable;
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class BombsDropGenerator : ChanceDropGenerator<BombDropModel>
    {
        public BombsDropGenerator(Field field,
            ItemHasBeenGenerated itemHasBeenGenerated,
            TasksModel tasksModel,
            MoveHasBeenUsed moveHasBeenUsed,
            MovesModel movesModel) : base(field, itemHasBeenGenerated, tasksModel, moveHasBeenUsed, movesModel)
        {
        }

        public override DropGeneratorId DropGeneratorId => DropGeneratorId.Bomb;
        
        protected override ItemId ItemId => ItemId.Bomb;

        public override IItem TryToGenerate(Coords coords, Vector3 position)
        {
            // Returns null, leaving every counter unchanged, when the column is off, the field is
            // at its limit or the step rules forbid a spawn.
            if (!CanGenerate(coords.Column, ItemId.Bomb))
                return null;

            // Must follow a passing CanGenerate: this uses up one of the remaining spawns and
            // restarts the step wait or spends move quota.
            UpdateTemporaryDataWhenItemGenerated();
            
            // The color subtype comes first and the timer value is passed as text under the key
            // Timer.
            var itemModel = new ItemModel(ItemId.Bomb, 
                new ItemModel.Param(GetRandomSubtype<ItemColor>()), 
                new ItemModel.Param("Timer", _data.Timer.ToString()));
            var item = _field
                .CreateItem(ItemId.Bomb)
                .PutInCellAsMain(coords);
            
            item.SetupWithPosition(itemModel, coords, position);

            return item;
        }

        protected override int GetItemsCountOnField()
        {
            var counter = 0;
            Cell cell;

            var _cells = _field.Cells;

            var _rowsCount = _cells.GetLength(0);
            var _columnsCount = _cells.GetLength(1);

            for (var i = 0; i < _rowsCount; i++)
            for (var j = 0; j < _columnsCount; j++)
            {
                cell = _cells[i, j];
                if (cell.Item == null) continue;
                // Each bomb is cast to ISuperable, and bombs with any SuperId other than Simple
                // are left out, so they count neither toward MaxCountOnField nor toward force
                // generation.
                if (cell.Item.ItemId == ItemId.Bomb &&
                    ((ISuperable)cell.Item).SuperId == SuperId.Simple)
                    counter++;
            }

            return counter;
        }
    }
}
