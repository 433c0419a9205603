/*
 * Describes one item's planned movement as an ordered list of target positions. The constructors
 * take a whole list, one position, or none.
 */
using System.Collections.Generic;

namespace Game.Moving {
    public class MoveInfo {
        public BaseItem Item;
        public List<ItemCoords> Positions = new List<ItemCoords>();


        public MoveInfo(BaseItem item, List<ItemCoords> positions) {
            Item = item;
            // The caller's list itself is stored, so later edits through either reference affect
            // both.
            Positions = positions;
        }

        public MoveInfo(BaseItem item, ItemCoords position) {
            Item = item;
            Positions.Add(position);
        }

        public MoveInfo(BaseItem item) {
            Item = item;
        }
    }
}
