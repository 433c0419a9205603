/*
 * Field-level event messages. Some carry an item, one carries an item plus a release delay, and
 * the rest carry no data and only signal that something happened.
 */
using Scenes.Match3.Items;

namespace Game_Legacy.GameField.Events
{
    public class AddPointToScoreEvent : IEvent
    {
        public AddPointToScoreEvent(BaseItem item)
        {
            Item = item;
        }

        public BaseItem Item { get; private set; }
    }

    public class GenerateRandomSuperTilesRequested : IEvent
    {

    }

    public class PlayerMadeCombination : IEvent
    {

    }

    public class ReleaseItem : IEvent
    {
        /// <summary>
        /// The delay is in seconds and is used by ReleaseItemHandler's wait before the item goes
        /// back to the pool.
        /// </summary>
        public ReleaseItem(BaseItem item,float releaseDelay = 0)
        {
            Item = item;
            ReleaseDelay = releaseDelay;
        }

        public BaseItem Item { get; private set; }
        public float ReleaseDelay { get; private set; }
    }

    public class OneMoveLeft : IEvent
    {
        
    }
}
