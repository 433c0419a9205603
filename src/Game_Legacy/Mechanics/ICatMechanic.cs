/*
 * Returns the main item ids the cat may currently move to.
 */
using System.Collections.Generic;
using Scenes.Match3.Items;

namespace Game_Legacy.Mechanics
{
    public interface ICatMechanic
    {
        List<ItemId> GetAvailableMainItemsForMove();
    }
}
