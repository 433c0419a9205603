/*
 * Shared layout constants for items, chiefly the priority that orders items on the same cell.
 * ItemsPositions multiplies a priority by ITEMS_Z_OFFSET to get an item's depth, and
 * GetItemIdWithMaxPriority picks the top item from a list.
 */
namespace Scenes.Match3.Items
{
    using System.Collections.Generic;

    public static class ItemsConstants
    {
        /// <summary>
        /// Equals the highest value in Priorities, held only by StoneEater.
        /// </summary>
        public const int MAX_PRIORITY         = 8;
        
        public const int ITEMS_Z_OFFSET       = -40;
        
        public const int FIRST_LAYER_UNDER_FIELD = -360;
        
        public const int SECONT_LAYER_UNDER_FIELD = -400;


        //priority needed in cases then items spawn on the same cell
        public static readonly Dictionary<ItemId, int> Priorities = new Dictionary<ItemId, int>
        {
            //0 - they become visible while scene init even when real itemsview not created yet
            {ItemId.Treasure, 0},
            {ItemId.ThroughHole, 0},
            {ItemId.NotThroughHole, 0},
            {ItemId.SpinnerCell, 0},
            {ItemId.ParrotGenerator, 0},
            {ItemId.BugGenerator, 0},
            {ItemId.OwlGenerator, 0},

            //1 - substrates without damaging on neighbor match
            {ItemId.Plate, 1},
            {ItemId.Tina, 1},
            
            //3 - gems and dropping items and non-destroyable stones
            {ItemId.Tile, 3},
            {ItemId.Owl, 3},
            {ItemId.DownItem, 3},
            {ItemId.Rune, 3},
            {ItemId.Bomb, 3},
            {ItemId.Medallion, 3},
            {ItemId.Clover, 3},
            {ItemId.Parrot, 3},
            {ItemId.Sphere, 3},
            {ItemId.CatBox, 3},
            {ItemId.Mark, 3},

            //4 - mobs
            {ItemId.Cat, 4},
            {ItemId.Bug, 4},
            {ItemId.Spirit, 4},

            //5 - damageable stones and substrates
            {ItemId.Chain, 5},

            //6 - other
            {ItemId.Chest, 6},
            {ItemId.Sand, 6},
            {ItemId.Skull, 6},
            {ItemId.Totem, 6},
            {ItemId.Dragon, 6},
            {ItemId.Wall, 6},
            {ItemId.Liana, 6},

            //7 - other should be on the top
            {ItemId.Beam, 7},
            {ItemId.Portal, 7},

            //8 - abslutely top
            {ItemId.StoneEater, 8}
        };

        /// <summary>
        /// Returns the listed id with the highest priority, so [Tile, Chain] gives Chain (5 over
        /// 3). Only a strictly greater value replaces the choice, so on a tie the entry met first
        /// while enumerating Priorities wins. An empty list, or one with no known ids, returns
        /// ItemId.Empty.
        /// </summary>
        public static ItemId GetItemIdWithMaxPriority(List<ItemId> items)
        {
            int maxPriority = int.MinValue;
            ItemId itemWithMaxPriority = ItemId.Empty;

            foreach(KeyValuePair<ItemId, int> priority in Priorities)
            {
                if(!items.Contains(priority.Key))
                    continue;

                if(priority.Value > maxPriority)
                {
                    maxPriority = priority.Value;
                    itemWithMaxPriority = priority.Key;
                }
            }

            return itemWithMaxPriority;
        }

        /// <summary>
        /// Six of the seven priority-6 ids; Skull is the one left out.
        /// </summary>
        public static readonly List<ItemId> HidingBlockers = new List<ItemId>
        {
            ItemId.Chest,
            ItemId.Sand,
            ItemId.Totem,
            ItemId.Dragon,
            ItemId.Wall,
            ItemId.Liana
        };
    }
}
