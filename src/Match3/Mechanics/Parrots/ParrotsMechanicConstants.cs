/*
 * Lists the item kinds a parrot jumps past when ParrotsMechanic.GetTargetCoords looks for an item
 * to swap with.
 */
using System.Collections.Generic;
using Scenes.Match3.Items;

namespace Match3.Mechanics.Parrots
{
    public static class ParrotsMechanicConstants
    {
        //хардкод!!!
        public static readonly List<ItemId> ValidThroughItems = new List<ItemId>()
        {
            ItemId.Sphere,
            ItemId.Skull
        };
    }
}
