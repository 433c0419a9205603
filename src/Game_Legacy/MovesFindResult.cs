/*
 * Records a found item together with the Coords it had when the result was created.
 */
using Scenes.Match3.Fields;

namespace Game_Legacy
{
    public class MovesFindResult
    {
        public MovesFindResult(BaseItem item)
        {
            Item = item;
            Coords = Item.Coords;
        }

        public BaseItem Item { get; private set; }
        public Coords Coords { get; private set; }
    }
}
