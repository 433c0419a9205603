/*
 * Drops a bomb at a spawn point when the level's bomb rules allow it, taking the object from the
 * items pool with a random color and the configured move count. Initialize stores the bomb
 * settings. Each TryToGenerate call passes through CanGenerate, which checks the countdown, the
 * bombs already on the field, the remaining quantity and whether this spawn index is enabled. On
 * success it spends one quantity and restarts the countdown from Period.
 */
using Mitaro.TreasureHunters.Game.Field;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class BombDropGenerator : BaseDropGenerator
    {
        BombDropGenerationData _data;

        public override DropGeneratorType DropGeneratorType { get { return DropGeneratorType.Bomb; } }

        public BombDropGenerator(IItemsGenerator itemsGenerator, IFieldModel fieldModel, IItemsPool itemsPool) : base(itemsGenerator, fieldModel, itemsPool)
        {

        }

        public override void Initialize(BaseLevelDropData data)
        {
            base.Initialize(data);
            // The as cast yields null for any other drop-data subclass, so Initialize must receive
            // BombDropGenerationData before TryToGenerate runs.
            _data = data as BombDropGenerationData;
        }

        public override BaseItem TryToGenerate(ItemCoords coords, Vector3 position)
        {
            if(!CanGenerate(coords.I))
                return null;

            _data.Quantity -= 1;
            _itemsCountForNextGeneration = _data.Period;
            
            BombData bombData = new BombData(_data.GetRandomizedColor(), _data.BombMoves);

            BaseItem item = _itemsPool.GetItemAndSetPosition(ItemType.Bomb, bombData, coords, position);

            return item;
        }

        private bool CanGenerate(int column)
        {
            bool result = true;

            // Example: with MaxOnField 2 and two Simple bombs on the board, or with IsInfinity
            // false and Quantity 0, this returns false. A countdown above zero short-circuits the
            // whole condition before the field scan.
            if(_itemsCountForNextGeneration > 0 || GetBombsCount() >= _data.MaxOnField || (!_data.IsInfinity && _data.Quantity <= 0) || !_data.TargetInputs[column])
                result = false;

            return result;
        }

        private int GetBombsCount()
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

                    // Bombs whose super type is not Simple do not count towards MaxOnField.
                    if(cell.Item != null && cell.Item.ItemType == ItemType.Bomb && cell.Item.GetSuperableProperty().SuperType == SuperType.Simple)
                        result += 1;
                }
            }
            return result;
        }
    }
}
