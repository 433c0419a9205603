/*
 * Returns the main item types available for a cat move.
 */
using System.Collections.Generic;

namespace Game.Mechanics
{
    public interface ICatMechanic
    {
        List<ItemType> GetAvailableMainItemsForMove();
    }
}
