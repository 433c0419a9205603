/*
 * Emits runes at spawn points under the same limits as the other drop generators: a countdown, a
 * cap on runes already on the field, a finite or infinite quantity and per-index enabling.
 * RuneData is built with no arguments, so nothing is randomized per rune. Initialize must store
 * RuneDropGenerationData before TryToGenerate is called.
 */
using Mitaro.TreasureHunters.Game.Field;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class RuneDropGenerator : BaseDropGenerator
    {
        RuneDropGenerationData _data;

        public override DropGeneratorType DropGeneratorType { get { return DropGeneratorType.Rune; } }

        public RuneDropGenerator(IItemsGenerator itemsGenerator, IFieldModel fieldModel, IItemsPool itemsPool) : base(itemsGenerator, fieldModel, itemsPool)
        {

        }

        public override void Initialize(BaseLevelDropData data)
        {
            base.Initialize(data);
            _data = data as RuneDropGenerationData;
        }

        public override BaseItem TryToGenerate(ItemCoords coords, Vector3 position)
        {
            if(!CanGenerate(coords.I))
                return null;
            
            _data.Quantity -= 1;
            // Setting the countdown to Period makes every later call return null until
            // _itemsCountForNextGeneration is zero or below again.
            _itemsCountForNextGeneration = _data.Period;

            RuneData runeData = new RuneData();
            BaseItem item = _itemsPool.GetItemAndSetPosition(ItemType.Rune, runeData, coords, position);

            return item;
        }

        private bool CanGenerate(int column)
        {
            bool result = true;

            if(_itemsCountForNextGeneration > 0 || GetRuneCount() >= _data.MaxOnField || (!_data.IsInfinity && _data.Quantity <= 0) || !_data.TargetInputs[column])
                result = false;

            return result;
        }

        /// <summary>
        /// Visits every cell of the field grid, with dimension 0 as height and dimension 1 as
        /// width, counting runes. The cost grows with field size on each check.
        /// </summary>
        int GetRuneCount()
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

                    if(cell.Item != null && cell.Item.ItemType == ItemType.Rune)
                        result += 1;
                }
            }
            return result;
        }
    }
}
