/*
 * Spawns down items through the shared drop-generator flow. Once CanGenerate passes, the base
 * counters are updated and a model with a random DownItemId subtype is built. The item is then
 * created, put in the cell as main and placed at the given position. Field counting uses the base
 * rule, which counts every item whose ItemId is DownItem.
 */
using Match3.Fields;
using Match3.ItemsGenerating.Signals;
using Match3.Models.Seasons.Levels.Drops.Chancable.DownItems;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Moves.Signals;
using Models.Roots.Players.Scenes.Match3;
using Models.Roots.Players.Scenes.Match3.Moves;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using UnityEngine;
using Zenject;

namespace Match3.Items.DropGenerators.DownItems
{
    public class DownItemsDropGenerator : ChanceDropGenerator<DownItemsDropModel>
    {
        public DownItemsDropGenerator(Field field,
            ItemHasBeenGenerated itemHasBeenGenerated,
            TasksModel tasksModel,
            MoveHasBeenUsed moveHasBeenUsed,
            MovesModel movesModel) : base(field, itemHasBeenGenerated, tasksModel, moveHasBeenUsed, movesModel)
        {
        }

        public override DropGeneratorId DropGeneratorId => DropGeneratorId.DownItem;
        
        protected override ItemId ItemId => ItemId.DownItem;

        public override IItem TryToGenerate(Coords coords, Vector3 position)
        {
            // A null result means no spawn and leaves every counter unchanged.
            if (!CanGenerate(coords.Column, ItemId.DownItem))
                return null;
            
            UpdateTemporaryDataWhenItemGenerated();

            var itemModel = new ItemModel(ItemId.DownItem,
                new ItemModel.Param(GetRandomSubtype<Scenes.Match3.Items.Main.DownItems.DownItemId>()));
            var item = _field
                .CreateItem(ItemId.DownItem)
                .PutInCellAsMain(coords);
            
            item.SetupWithPosition(itemModel, coords, position);

            return item;
        }
    }
}
