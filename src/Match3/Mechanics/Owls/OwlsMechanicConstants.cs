/*
 * Lists the item kinds that an owl looks past when OwlsMechanic.GetItemForSwap searches its column
 * for an item to swap with.
 */
using System.Collections.Generic;
using Scenes.Match3.Items;

namespace Match3.Mechanics.Owls
{
    public static class OwlsMechanicConstants
    {
        //хардкод!!!
        public static readonly List<ItemId> ValidThroughItems = new List<ItemId>()
        {
            ItemId.Bug,
            ItemId.Parrot,
            ItemId.Sphere,
            ItemId.StoneEater,
            ItemId.Skull // да! скелет!
        };
    }
}
