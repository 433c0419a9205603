/*
 * Drop generator that turns a falling item into a spirit of random color. It does so only when its
 * countdown has run out, the column is enabled, the spirit cap has not been reached and supply
 * remains. Each spawn takes one from the data's Quantity and restarts the countdown at Period.
 */
using Game.Field;
using UnityEngine;
using Game;

namespace Game
{
    public class SpiritDropGenerator : BaseDropGenerator
    {
        public SpiritDropGenerator(IItemsGenerator itemsGenerator, IFieldModel fieldModel, IItemsPool itemsPool) : base(
            itemsGenerator, fieldModel, itemsPool)
        {
        }

        public override DropGeneratorType DropGeneratorType
        {
            get { return DropGeneratorType.Spirit; }
        }

        public int SpiritMoves
        {
            get { return _data.SpiritMoves; }
        }

        private SpiritDropGenerationData _data;

        /// <summary>
        /// Expects a SpiritDropGenerationData after the base setup; any other type leaves _data
        /// null.
        /// </summary>
        public override void Initialize(BaseLevelDropData data)
        {
            base.Initialize(data);
            _data = data as SpiritDropGenerationData;
        }

        public override BaseItem TryToGenerate(ItemCoords coords, Vector3 position)
        {
            if (!CanGenerate(coords.I))
            {
                return null;
            }

            // Quantity drops even when IsInfinity is set; in that case CanGenerate ignores it.
            _data.Quantity--;
            _itemsCountForNextGeneration = _data.Period;

            SpiritData spiritData = new SpiritData(_data.GetRandomizedColor(), _data.SpiritMoves);
            BaseItem item = _itemsPool.GetItemAndSetPosition(ItemType.Spirit, spiritData, coords, position);
            return item;
        }

        private bool CanGenerate(int column)
        {
            bool result = true;
            // && binds tighter than ||, so supply only matters when IsInfinity is false. A
            // MaxOnField of 0 blocks every spawn, since 0 >= 0. TargetInputs is indexed by the
            // column, coords.I.
            if (_itemsCountForNextGeneration > 0
                || GetSpiritsCount() >= _data.MaxOnField || !_data.IsInfinity && _data.Quantity <= 0
                || !_data.TargetInputs[column])
            {
                result = false;
            }

            return result;
        }

        private int GetSpiritsCount()
        {
            int count = 0;
            Cell cell;
            Cell[,] cells = _fieldModel.Cells;
            int columnsCount = cells.GetLength(0);
            int rowsCount = cells.GetLength(1);

            for (int column = 0; column < columnsCount; column++)
            {
                for (int row = 0; row < rowsCount; row++)
                {
                    cell = cells[column, row];
                    if (cell.Item != null && cell.Item.ItemType == ItemType.Spirit)
                    {
                        count++;
                    }
                }
            }

            return count;
        }
    }
}
