/*
 * Turns grid coords into a local position whose z is -10 times the item type's priority from
 * ItemsPriority; for example, priority 3 gives z = -30.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class PositionHelper
    {
        private ItemsPriority _itemsPriority;

        public PositionHelper(ItemsPriority itemsPriority)
        {
            _itemsPriority = itemsPriority;
        }

        public Vector3 GetLocalPosition(ItemCoords coords, ItemType itemType)
        {
            return coords.GetLocalPosition().SetZ(-10 * _itemsPriority.GetPriority(itemType));
        }
    }
}
