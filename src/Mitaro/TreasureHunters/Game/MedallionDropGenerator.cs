/*
 * Places a medallion at a spawn point when the medallion limits allow it, using a randomly chosen
 * item from the level data and an object from the items pool. Initialize must run first to store
 * the settings. Each successful TryToGenerate uses up one quantity and sets the countdown to
 * Period, and CanGenerate refuses while that countdown is positive.
 */
using Mitaro.TreasureHunters.Game.Field;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class MedallionDropGenerator : BaseDropGenerator
    {
        MedallionDropGenerationData _data;

        public override DropGeneratorType DropGeneratorType { get { return DropGeneratorType.Medallion; } }

        public MedallionDropGenerator(IItemsGenerator itemsGenerator, IFieldModel fieldModel, IItemsPool itemsPool) : base(itemsGenerator, fieldModel, itemsPool)
        {

        }

        public override void Initialize(BaseLevelDropData data)
        {
            base.Initialize(data);
            // The as cast gives null for any other data subclass, so the settings passed here must
            // be MedallionDropGenerationData.
            _data = data as MedallionDropGenerationData;
        }

        public override BaseItem TryToGenerate(ItemCoords coords, Vector3 position)
        {
            if(!CanGenerate(coords.I))
                return null;

            _data.Quantity -= 1;
            _itemsCountForNextGeneration = _data.Period;

            MedallionData medallionData = new MedallionData(_data.GetRandomizedItem());
            BaseItem item = _itemsPool.GetItemAndSetPosition(ItemType.Medallion, medallionData, coords, position);

            return item;
        }

        private bool CanGenerate(int column)
        {
            bool result = true;

            // TargetInputs is indexed by coords.I, so it needs an entry for every index the caller
            // passes. A false entry keeps medallions out of that spawn point whatever the other
            // limits say.
            if(_itemsCountForNextGeneration > 0 || GetMedallionsCount() >= _data.MaxOnField || (!_data.IsInfinity && _data.Quantity <= 0) || !_data.TargetInputs[column])
                result = false;

            return result;
        }

        int GetMedallionsCount()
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

                    if(cell.Item != null && cell.Item.ItemType == ItemType.Medallion)
                        result += 1;
                }
            }
            return result;
        }
    }
}
