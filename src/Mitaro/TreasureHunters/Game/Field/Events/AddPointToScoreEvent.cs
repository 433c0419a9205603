/*
 * Event message carrying one field item, set only by its constructor.
 */
namespace Mitaro.TreasureHunters.Game.Field.Events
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
