/*
 * Event message holding one item for score handling; only the constructor sets it.
 */
namespace Game.Field.Events
{
    public class AddPointToScoreEvent
    {
        public AddPointToScoreEvent(BaseItem item)
        {
            Item = item;
        }

        public BaseItem Item { get; private set; }
    }
}
