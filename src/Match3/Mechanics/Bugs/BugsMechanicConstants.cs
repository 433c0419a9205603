/*
 * Item types a bug's downward scan passes over rather than stopping at: here just spheres.
 */
using System.Collections.Generic;
using Scenes.Match3.Items;

namespace Match3.Mechanics.Bugs
{
    public static class BugsMechanicConstants
    {
        public static readonly List<ItemId> ThroughItemsIds = new List<ItemId>
        {
            ItemId.Sphere
        };
    }
}
