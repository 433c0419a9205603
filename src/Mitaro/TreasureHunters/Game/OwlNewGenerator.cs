/*
 * Generator for a fixed owl spawn cell that never creates items itself: TryToGenerate always
 * returns null, and the class exposes the spawn Coords and a CanGenerate check instead.
 */
using Mitaro.TreasureHunters.Game.Field;

namespace Mitaro.TreasureHunters.Game
{
    public class OwlNewGenerator : BaseGenerator
    {
        private OwlNewGeneratorData _data;
        private IFieldModel _fieldModel;

        public OwlNewGenerator(IFieldModel fieldModel)
        {
            _fieldModel = fieldModel;
        }

        public override GeneratorType GeneratorType
        {
            get { return Game.GeneratorType.OwlNew; }
        }

        public ItemCoords Coords
        {
            get { return _data.Coords; }
        }

        public override void Initialize(BaseGeneratorData data)
        {
            _data = data as OwlNewGeneratorData;
        }

        public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
        {
            return null;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// True only when the cell holds a Tile or Bomb that isn't under blockers and the cell has
        /// no hole. Unlike OwlGenerator, there is no count, step or task limit.
        /// </summary>
        public bool CanGenerate()
        {
            Cell cell = _fieldModel.GetCell(_data.Coords);
            if (cell.Item != null && !cell.IsUnderBlockers() && !cell.IsAnyHole())
            {
                if (cell.Item.ItemType == ItemType.Tile || cell.Item.ItemType == ItemType.Bomb)
                    return true;
            }
            return false;
        }
    }
}
