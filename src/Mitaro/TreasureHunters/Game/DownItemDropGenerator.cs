/*
 * Spawns a down item at a spawn point when the level's down-item rules allow it, pulling the
 * object from the items pool with an item the level data picks at random. Initialize stores those
 * settings, and TryToGenerate gates on CanGenerate. On success it spends one quantity, resets the
 * countdown to Period and places the pooled item at the given coordinates and world position.
 */
using Mitaro.TreasureHunters.Game.Field;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class DownItemDropGenerator : BaseDropGenerator
    {
        DownItemDropGenerationData _data;

        public override DropGeneratorType DropGeneratorType { get { return DropGeneratorType.DownItem; } }

        public DownItemDropGenerator(IItemsGenerator itemsGenerator, IFieldModel fieldModel, IItemsPool itemsPool) : base(itemsGenerator, fieldModel, itemsPool)
        {

        }

        public override void Initialize(BaseLevelDropData data)
        {
            base.Initialize(data);
            _data = data as DownItemDropGenerationData;
        }

        public override BaseItem TryToGenerate(ItemCoords coords, Vector3 position)
        {
            if(!CanGenerate(coords.I))
                return null;

            // When IsInfinity is set, the quantity still drops here and may go below zero, but
            // CanGenerate ignores it in that case.
            _data.Quantity -= 1;
            _itemsCountForNextGeneration = _data.Period;

            DownItemData downItemData = new DownItemData(_data.GetRandomizedItem());
            BaseItem item = _itemsPool.GetItemAndSetPosition(ItemType.DownItem, downItemData, coords, position);

            return item;
        }

        private bool CanGenerate(int column)
        {
            bool result = true;

            if(_itemsCountForNextGeneration > 0 || GetDownItemsCount() >= _data.MaxOnField || (!_data.IsInfinity && _data.Quantity <= 0) || !_data.TargetInputs[column])
                result = false;

            return result;
        }

        int GetDownItemsCount()
        {
            int result = 0;
            Cell cell;

            Cell[,] cells = _fieldModel.Cells;
            int itemsByHeight = cells.GetLength(0);
            int itemsByWidth = cells.GetLength(1);

            for (int i = 0; i < itemsByHeight; i++)
            {
                for (int j = 0; j < itemsByWidth; j++)
                {
                    cell = cells[i, j];

                    // Every down item on the board counts towards MaxOnField, with no filter on
                    // its other properties. The scan covers all rows and columns on each call.
                    if(cell.Item != null && cell.Item.ItemType == ItemType.DownItem)
                        result += 1;
                }
            }
            return result;
        }
    }
}
