/*
 * Event carrying the type of a collected treasure.
 */
namespace Digger.Events
{
    public class TreasureCollected
    {
        public TreasureModel.Type TreasureType;

        public TreasureCollected(TreasureModel.Type treasureType)
        {
            TreasureType = treasureType;
        }
    }
}
