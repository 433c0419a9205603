/*
 * Produces spirits at spawn points, each with a random color and the configured move count, taking
 * the object from the items pool. Initialize stores the spirit settings. TryToGenerate asks
 * CanGenerate, then spends one quantity and restarts the countdown from Period. SpiritMoves also
 * exposes the configured move count to callers outside the generation path.
 */
using Mitaro.TreasureHunters.Game.Field;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class SpiritDropGenerator : BaseDropGenerator
    {
        SpiritDropGenerationData _data;
        
        public override DropGeneratorType DropGeneratorType { get { return DropGeneratorType.Spirit; } }
        /// <summary>
        /// Reads the stored settings directly, so it throws a NullReferenceException if called
        /// before Initialize has stored SpiritDropGenerationData.
        /// </summary>
        public int SpiritMoves { get { return _data.SpiritMoves; } }

        public SpiritDropGenerator(IItemsGenerator itemsGenerator, IFieldModel fieldModel, IItemsPool itemsPool) : base(itemsGenerator, fieldModel, itemsPool)
        {

        }

        public override void Initialize(BaseLevelDropData data)
        {
            base.Initialize(data);
            _data = data as SpiritDropGenerationData;
        }

        public override BaseItem TryToGenerate(ItemCoords coords, Vector3 position)
        {
            if(!CanGenerate(coords.I))
                return null;

            // Example: with Quantity 3 and IsInfinity false, three spirits can drop over the
            // level. On the fourth check Quantity is 0, and CanGenerate fails.
            _data.Quantity -= 1;
            _itemsCountForNextGeneration = _data.Period;

            SpiritData spiritData = new SpiritData(_data.GetRandomizedColor(), _data.SpiritMoves);
            BaseItem item = _itemsPool.GetItemAndSetPosition(ItemType.Spirit, spiritData, coords, position);
            
            return item;
        }

        private bool CanGenerate(int column)
        {
            bool result = true;

            // The field count runs only once the countdown has reached zero, because the ||
            // operator stops at the first true test.
            if(_itemsCountForNextGeneration > 0 || GetSpiritsCount() >= _data.MaxOnField || (!_data.IsInfinity && _data.Quantity <= 0) || !_data.TargetInputs[column])
                result = false;

            return result;
        }

        private int GetSpiritsCount()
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

                    if(cell.Item != null && cell.Item.ItemType == ItemType.Spirit)
                        result += 1;
                }
            }
            return result;
        }
    }
}
