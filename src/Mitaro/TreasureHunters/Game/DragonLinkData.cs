/*
 * Serializable record that pairs a DragonLinkType with field coordinates, set through the
 * constructor or the public fields.
 */
using Mitaro.TreasureHunters.Game.Field;

namespace Mitaro.TreasureHunters.Game
{
    [System.Serializable]
    public class DragonLinkData
    {
        public DragonLinkType LinkType;
        public ItemCoords Coords;

        public DragonLinkData(DragonLinkType linkType, ItemCoords coords)
        {
            LinkType = linkType;
            Coords = coords;
        }
    }
}
