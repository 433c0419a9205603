/*
 * A generator that only records the treasure type and coordinates from its data; TryToGenerate
 * returns null for any settings.
 */
using Zenject;

namespace Game
{
    public class TreasureGenerator : BaseGenerator
    {
        public TreasureGenerator()
        {
        }

        public TreasureType Type { get; private set; }
        
        public ItemCoords Coords { get; private set; }
        
        public override GeneratorType GeneratorType
        {
            get => GeneratorType.Treasure;
        }

        public override void Initialize(BaseGeneratorData data)
        {
            // A direct cast, so data of another type throws InvalidCastException.
            var typedData = (TreasureGeneratorData) data;
            Type = (TreasureType) typedData.Treasure;
            Coords = typedData.Coords;
        }

        public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
        {
            return null;
        }
    }
}
