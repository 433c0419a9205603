/*
 * Item ids a spirit may move onto, checked by both neighbour tests in SpiritsMechanic.
 */
using System.Collections.Generic;
using Scenes.Match3.Items;

namespace Match3.Mechanics.Spirits
{
    public static class SpiritsMechanicConstants
    {
        public static readonly List<ItemId> ValidItemsForMove = new List<ItemId>
        {
            ItemId.Bomb, ItemId.Owl, ItemId.Tile,
        };
    }
}
