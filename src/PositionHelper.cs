/*
 * Computes an item's local position, placing it in depth by the priority of its item type.
 */
using UnityEngine;

public class PositionHelper
{
    private ItemsPriority _itemsPriority;

    public PositionHelper(ItemsPriority itemsPriority)
    {
        _itemsPriority = itemsPriority;
    }

    public Vector3 GetLocalPosition(ItemCoords coords, ItemType itemType)
    {
        // Example: a priority of 3 gives z = -30.
        return coords.GetLocalPosition().SetZ(-10 * _itemsPriority.GetPriority(itemType));
    }
}
