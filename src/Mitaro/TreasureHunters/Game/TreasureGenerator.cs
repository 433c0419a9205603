/*
 * Holds the treasure type and cell of a treasure placement and never spawns items, since
 * TryToGenerate always returns null.
 */
namespace Mitaro.TreasureHunters.Game
{
    public class TreasureGenerator : BaseGenerator
    {
        public TreasureType Type { get; private set; }

        public ItemCoords Coords { get; private set; }

        public override GeneratorType GeneratorType
        {
            get { return Game.GeneratorType.Treasure; }
        }

        public override void Initialize(BaseGeneratorData data)
        {
            // This is a direct cast, so data of another type throws InvalidCastException instead
            // of yielding null.
            TreasureGeneratorData targetData = (TreasureGeneratorData)data;
            Type = (TreasureType)targetData.Treasure;
            Coords = targetData.Coords;
        }

        public override BaseItem TryToGenerate(BaseGenerationSettings settings = null)
        {
            return null;
        }
    }
}
