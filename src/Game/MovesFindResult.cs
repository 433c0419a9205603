/*
 * Pairs a found item with the Coords value it had when the result was built.
 */
using Game.Moves;

namespace Game {
    public class MovesFindResult {
        public MovesFindResult(BaseItem item) {
            Item = item;
            Coords = Item.Coords;
        }

        public BaseItem Item { get; private set; }
        public ItemCoords Coords { get; private set; }
    }
}
