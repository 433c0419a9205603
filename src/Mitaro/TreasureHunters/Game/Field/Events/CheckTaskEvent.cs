/*
 * Event message carrying an item to check against tasks. IsCheckScore defaults to true, and
 * ClearField passes false.
 */
namespace Game.Field.Events
{
    public class CheckTaskEvent
    {
        public CheckTaskEvent(BaseItem item, bool isCheckScore = true)
        {
            Item = item;
            IsCheckScore = isCheckScore;
        }
        
        public BaseItem Item { get; private set; }
        public bool IsCheckScore { get; private set; }        
    }
}
